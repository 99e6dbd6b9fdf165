using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Turret that fires bursts from its own bullet pool at the current target, as long as the target
/// is set.
/// </summary>
public class XDGun : MonoBehaviour 
{
	//Set by FireAt function, this is the object that the gun will be tracking and shooting
	private GameObject _target;

	//Attributes of the gun
	public int _bullets_per_burst = 1;
	public int _rate_of_fire = 1;
	public int _damage = 30;
	/// <summary>
	/// Percent from 0 to 100; 10 means about one bullet in ten is a headshot.
	/// </summary>
	public float _headshot_chance = 10.0f; //percent chance
	public float _range = 20.0f;
	public int _arc_angle;//spread when more than one bullet per burst

	public GameObject _projectile_object;

	//The bullet pool that this gun will use - will have its own version
	public class BulletPool
	{
		public void CreatePool(GameObject projectile, int size)
		{
            _bullet_pool = GameObject.Find("BulletPool").transform;

            _available_bullets = new Stack<GameObject>(size);
            
            _projectile_object = projectile;

            for (int i = 0; i < size; ++i)
			{
				GameObject object_to_make = Instantiate(projectile, Vector3.zero, Quaternion.identity) as GameObject;
				object_to_make.SetActive(false);
				object_to_make.transform.parent = _bullet_pool.transform;

                //Set the bullet pool owner
                object_to_make.GetComponent<XDBullet>()._bullet_pool_owner = this;

				_available_bullets.Push(object_to_make);
			}
		}

		public GameObject GetBullet(Vector3 position)
		{
			// Grows by a fixed 10 bullets when empty.
			if(_available_bullets.Count <= 0)
			{
                //create more objects, GROW!
				for(int i = 0; i < 10; i++)
				{
					GameObject object_to_make = Instantiate(_projectile_object, Vector3.zero, Quaternion.identity) as GameObject;
					object_to_make.SetActive(false);
					object_to_make.transform.parent = _bullet_pool.transform;
                    //Set the bullet pool owner
                    object_to_make.GetComponent<XDBullet>()._bullet_pool_owner = this;
					_available_bullets.Push(object_to_make);
				}
			}

			GameObject temp_object = _available_bullets.Pop();

			// The position is set before activation so OnEnable records the muzzle as the start
			// point.
			temp_object.transform.position = position;
			temp_object.SetActive(true);

			return temp_object;
		}

		public void RecycleBullet(GameObject bullet)
		{
			bullet.SetActive(false);
			_available_bullets.Push(bullet);
		}

        private GameObject _projectile_object;

        private Stack<GameObject> _available_bullets;
        private Transform _bullet_pool;
	}

	private BulletPool _bullet_pool = new BulletPool();
	public int _bullet_pool_size = 30;

	// Use this for initialization
	void Start () 
	{
		_bullet_pool.CreatePool(_projectile_object, _bullet_pool_size);

		StartCoroutine(FireAtRoutine());
	}

	public GameObject Target
	{
		get{return _target;}
		set{_target = value;}
	}

	public void FireAt(GameObject target)
	{
		_target = target;
	}
	
	IEnumerator FireAtRoutine()
	{
		while(true)
		{
			while(_target != null)
			{
                // Bursts of more than one bullet spread evenly across the arc; with 5 bullets and
                // a 40 degree arc the rotations are -20, -10, 0, 10 and 20 degrees about the view
                // axis.
                if (_bullets_per_burst != 1)
                {
                    Quaternion start_angle = Quaternion.AngleAxis(-(_arc_angle * 0.5f), Vector3.back);
                    Quaternion end_angle = Quaternion.AngleAxis(_arc_angle * 0.5f, Vector3.back);

                    for (int i = 0; i < _bullets_per_burst; ++i)
                    {
                        //grab a bullet
                        GameObject bullet = _bullet_pool.GetBullet(this.transform.position);

                        //This should never return a null reference
                        XDBullet bullet_class = bullet.GetComponent<XDBullet>();

                        //Compute direction, and add to bullet class
                        Vector3 dir = (_target.transform.position - this.transform.position).normalized;

                        // At most one bullet uses the single bullet branch, so the divisor is
                        // never zero here.
                        dir = Quaternion.Slerp(start_angle, end_angle, (float)i / (_bullets_per_burst -1)) * dir;

                        bullet_class._direction = dir;
                        bullet_class.MaxDistance = _range;

                        //Add damage class
                        bullet_class._damage_on_impact = _damage;

                        //determine if this bullet will cause a head shot when it hits the target
                        float rand_val = Random.Range(0.0f, 100.0f);

                        if (rand_val <= _headshot_chance)
                        {
                            bullet_class._will_headshot_on_collision = true;
                        }
                        else
                        {
                            bullet_class._will_headshot_on_collision = false;
                        }
                    }
                }
                else
                {
                    //grab a bullet
                    GameObject bullet = _bullet_pool.GetBullet(this.transform.position);

                    //This should never return a null reference
                    XDBullet bullet_class = bullet.GetComponent<XDBullet>();

                    //Compute direction, and add to bullet class
                    Vector3 dir = (_target.transform.position - this.transform.position).normalized;

                    bullet_class._direction = dir;
                    bullet_class.MaxDistance = _range;

                    //Add damage class
                    bullet_class._damage_on_impact = _damage;

                    //determine if this bullet will cause a head shot when it hits the target
                    float rand_val = Random.Range(0.0f, 100.0f);

                    if (rand_val <= _headshot_chance)
                    {
                        bullet_class._will_headshot_on_collision = true;
                    }
                    else
                    {
                        bullet_class._will_headshot_on_collision = false;
                    }
                }

				// Shots are 1/_rate_of_fire seconds apart, so a rate of 4 waits 0.25 seconds; a
				// rate of 0 divides to infinity and stalls the loop.
				yield return new WaitForSeconds(1.0f/_rate_of_fire);
			}

			// Waits a frame while there is no target so the loop does not spin.
			yield return null;
		}
	}
}
