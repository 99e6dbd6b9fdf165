/*
 * Moves a pooled bullet along _direction each physics step and hands it back to its
 * XDGun.BulletPool once it is _max_distance from where it was enabled.
 */
using UnityEngine;

public class XDBullet : MonoBehaviour 
{
	public XDGun.BulletPool _bullet_pool_owner;
	public float _speed = 20;

	public Vector3 _direction = Vector3.zero;

	private float _max_distance = 20;
	private Vector3 _start_position = Vector3.zero;
	public float _distance_traveled = 0;

	//Collision parameters
	public int _damage_on_impact = 10;
	public bool _will_headshot_on_collision = false;

    private void OnEnable()
    {
        // This is read on every activation, and the pool moves the bullet before activating it, so
        // this is the spawn point.
        _start_position = this.transform.position;
        _distance_traveled = 0;
    }

	private void FixedUpdate ()
	{
		this.transform.position += _direction * _speed * Time.deltaTime;

		// MaxDistance is in world units; the gun sets it to its range.
		if((this.transform.position - _start_position).magnitude >= _max_distance)
		{
			_bullet_pool_owner.RecycleBullet(this.gameObject);
		}
	}

	public float MaxDistance
	{
		set{_max_distance = value;}
	}

	public void Recycle()
	{
		_bullet_pool_owner.RecycleBullet(this.gameObject);
	}
	
}
