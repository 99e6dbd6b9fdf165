/*
 * Runs an endless-runner player: Update accumulates distance, raises a shared speed and starts the
 * HighJump coroutine on a click while grounded. Ground collisions in OnCollisionEnter2D restore
 * running, and falling below _floor triggers ResetGame. ResetGame broadcasts OnPlayerDeath from
 * GameRoot. OnPlayerDeath and OnGameStart are message handlers that stop and restart the run.
 * _speed is static, so other code reads it through Speed and lowers it through ReduceSpeed.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
    public bool _can_jump = true;
    public float _debug_speed;
    public Vector3 _default_pos = Vector3.zero;
    public float _acceleration;
    public float _start_speed;
    public float _jump_force;
    public float _jetpack_force;
    public int _jetpack_fuel;
    public float _floor;
    
    public Transform _animated_char;
    public GameObject _run_particles;
    
    public LayerMask _chain_layer, _player_layer;
    
    private float _distance;
    private bool _playing;
    private GameObject _game_root;
    
    public UILabel _distance_label,
                    _yourscore_label, 
                    _highscore_label;
    
    public FootstepSounds _footsteps;
    public AudioSource _jump_sound;
    
    /// <summary>
    /// Height of the player at the last ground contact, used by Update to tell whether the player
    /// is airborne.
    /// </summary>
    float _terrain_y;
	
	Transform _transform;
	
	/// <summary>
	/// Shared by every instance; Start and OnGameStart set it to _start_speed and OnPlayerDeath
	/// sets it to 0.
	/// </summary>
	static float _speed = 0f;
	bool _dying;
	
	//Awake
	void Awake()
	{
		_transform = transform;
	}
    
    //Use this for initialization
    void Start ()
    {
        _game_root = GameObject.Find("GameRoot"); // cached here
        
        Physics2D.IgnoreLayerCollision(0, 10, true);
        _speed = _start_speed;
        _transform.position = _default_pos;
    }
    
    //Update is called once per frame
    void Update ()
    {
        if (_playing == false)
        {
            return;
        }
        
        // Any drift of more than 0.0025 units from the last ground height counts as airborne,
        // which disables jumping, footsteps and run particles until the next ground collision.
        if (Mathf.Abs(_transform.position.y - _terrain_y) > 0.0025f)
        {   
            //We should be in the air
           _can_jump = false;
           _footsteps.Stop();
            _run_particles.particleSystem.emissionRate = 0;
        }
                
        // Distance is speed integrated over time, so at speed 12 a 0.5 s frame adds 6 m.
        _distance += _speed * Time.deltaTime;
        _distance_label.text = "Distance: " + (int)_distance + "m";
                
        if (_transform.position.y < _floor)
        {
            ResetGame();
        }
        
        // Speed grows linearly with no upper bound; with _acceleration 0.5, ten seconds add 5
        // units.
        _speed += Time.deltaTime * _acceleration;
        
        if (Input.GetMouseButtonDown(0) && _can_jump)
        {
            // Started by name so that StopCoroutine("HighJump") in OnCollisionEnter2D can stop it.
            StartCoroutine("HighJump");
        }       
        
        _debug_speed = _speed;
    }
    
    public static float Speed { get { return _speed; } }
    
    public static void ReduceSpeed( float amount )
    {
        // Scales speed down by a fraction with a floor of 10. For example, 20 with amount 0.25
        // gives 15, while 12 with amount 0.5 gives 6, which is then raised to 10.
        _speed *= 1f - amount;
        
        if (_speed < 10)
        {
            _speed = 10;
        }
    }
    
    IEnumerator HighJump ()
    {
        _jump_sound.Play();
        
        _animated_char.animation.Play("LJ_Jump");
        
        rigidbody2D.AddForce(new Vector2(0, _jump_force), ForceMode2D.Impulse);
        
        // After the impulse, extra upward force is added once per physics step for at most
        // _jetpack_fuel steps. This ends early when the button is released or the player starts
        // falling.
        for (int iter = 0; iter < _jetpack_fuel; iter++)
        {
            if (Input.GetMouseButton(0) == false)
            {
                break;
            }
            
            if (rigidbody2D.velocity.y < 0)
            {
                break;
            }
            
            rigidbody2D.AddForce(new Vector2(0, _jetpack_force));
            yield return new WaitForFixedUpdate();
        }
    }
    
    void OnCollisionEnter2D (Collision2D c)
    {
        // Landing is ignored while dying, so the death animation is not replaced by running.
        if (c.gameObject.tag == "Ground" && _dying == false)
        {
            _terrain_y = _transform.position.y;
            
            _run_particles.particleSystem.emissionRate = 4;
            _animated_char.animation.Play("LJ_Run");
            
            _can_jump = true;
            _footsteps.Play();
            
            StopCoroutine("HighJump");
        }
    }
    
    //Reset Game
    void ResetGame ()
    {
        ShowPopupOnDeath.ShowMenu();
        _game_root.BroadcastMessage("OnPlayerDeath", null, SendMessageOptions.DontRequireReceiver);
    }
    
    void OnResetGame()
    {
        _transform.position = _default_pos;
    }
    
    void OnGameStart ()
    {
        _run_particles.particleSystem.emissionRate = 4;
        _animated_char.animation.Play("LJ_Run");
        _dying = false;
        _speed = _start_speed;
        _playing = true;
        _distance = 0;
        _distance_label.gameObject.SetActive (true);
    }
        
    void OnPlayerDeath ()
    {        
        _dying = true;
        _animated_char.animation.Play("PlayerDeath");
        _run_particles.particleSystem.emissionRate = 0;        
        // Reads the stored record, defaulting to 0. Green marks a new saved record, yellow a tie,
        // and red shows the old record.
        int best_score = PlayerPrefs.GetInt("BestDistance",0);
        
        _yourscore_label.text = "Your Score: " + ((int)_distance).ToString() + "m";
        
        if ((int)_distance > best_score)
        {
            PlayerPrefs.SetInt("BestDistance", (int)_distance);
            _highscore_label.color = Color.green;
            _highscore_label.text = "Best Score: " + ((int)_distance).ToString() + "m";
        }
        else if ((int)_distance == best_score)
        {
            _highscore_label.color = Color.yellow;
            _highscore_label.text = "Best Score: " + ((int)_distance).ToString() + "m";
        }
        else
        {
            _highscore_label.color = Color.red;
            _highscore_label.text = "Best Score: " + best_score.ToString() + "m";
        }
        
        _speed = 0;
        _playing = false;
    }
}
