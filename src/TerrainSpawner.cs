/*
 * Builds endless ground from pooled blocks placed end to end, each _block_size units right of the
 * last. Whenever a ground piece is recycled past the OffscreenCheck threshold that Start sets, the
 * callback spawns another at the end of the chain. ObstacleSpawn periodically picks an obstacle
 * type and raises a flag. The next spawned block consumes it, either as a ditch with curved edge
 * pieces or as a slowdown obstacle placed on the block. Ditch width grows over time in Update and
 * resets on game start.
 */
using UnityEngine;
using System.Collections;

public class TerrainSpawner : MonoBehaviour {
	private bool _playing;
	private GameObject _last_block;
	public GameObject _terrain_pool_object;
	private XDVaryingGameObjectPool _pool;
	public GameObject _obstacle_pool_object;
	private XDVaryingGameObjectPool _obstacle_pool;
	public XDVaryingGameObjectPool _curved_right_pool;
	public XDVaryingGameObjectPool _curved_left_pool;
	private bool _spawn_obstacle;
	private bool _spawn_initial_planes = true;
	
	private ObstacleType _obstacle_to_spawn;
	public GameObject _ent_object;
	
	public int _block_size = 10;
	public float _ditch_size = 2.0f;
	private float _start_ditch_size = 2.0f;
	public float _ditch_size_acceleration = 0.01f;
	public float _ditch_size_fluctuation = 0.5f;
	private float _ditch_size_fluctuation_start = 0.5f;
	public float _obstacle_spawn_rate = 1.0f;
	public float _obstacle_spawn_rate_fluctuate = 0.5f;
	public int _start_spawn_count = 4;
	
	private void Start() {
		_start_ditch_size = _ditch_size;
		_ditch_size_fluctuation_start = _ditch_size_fluctuation;
		// set the offscreen point
		float screen_center_x = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width >> 1, 0.0f, 0.0f)).x;
		// Example: screen center x 0 and block size 10 give -20, so OffscreenCheck recycles pieces
		// left of x -40.
		OffscreenCheck._offscreen_point = screen_center_x - (_block_size * 2.0f);
		_pool = _terrain_pool_object.GetComponent<XDVaryingGameObjectPool>();
		_pool.SetRecycleCallback(OnRecycleGroundPlane);
		_curved_left_pool.SetRecycleCallback(OnRecycleGroundPlane);
		_curved_right_pool.SetRecycleCallback(OnRecycleGroundPlane);
		
		if (_spawn_initial_planes) {
			_last_block = _pool.GetGameObject();
			// The chain starts one block left of the origin; with a count of 4, blocks sit at -10,
			// 0, 10 and 20.
			_last_block.transform.position = new Vector3(-_block_size, _last_block.transform.position.y, _last_block.transform.position.z);
			for (int i = 0; i < (_start_spawn_count - 1); ++i) {
				SpawnGroundPlane();
			}
		}
		_obstacle_pool = _obstacle_pool_object.GetComponent<XDVaryingGameObjectPool>();
		// show the ent gui
		Camera.main.GetComponent<CameraMovement>().ShowEnt();
		// Parks the ent at the left of the screen until the game starts.
		_ent_object.GetComponent<EntMover>().StartCoroutine(_ent_object.GetComponent<EntMover>().MoveAtPlayerSpeed());
	}
	
	private void OnGameStart() {
		_ditch_size = _start_ditch_size;
		_ditch_size_fluctuation = _ditch_size_fluctuation_start;
		_playing = true;
		if (!_spawn_initial_planes) {
			_last_block = _pool.GetGameObject();
			_last_block.transform.position = new Vector3(-_block_size, _last_block.transform.position.y, _last_block.transform.position.z);
			for (int i = 0; i < (_start_spawn_count - 1); ++i) {
				SpawnGroundPlane();
			}
		}
		StartCoroutine(ObstacleSpawn());
	}
	
	private void OnPlayerDeath() {
		_playing = false;
	}
	
	private void OnResetGame() {
		StopAllCoroutines();
		_spawn_obstacle = false;
		_spawn_initial_planes = false;
	}
	
	public void SpawnGroundPlane() {
		// Each block sits one block size right of the previous one, at the same y and z.
		GameObject block = _pool.GetGameObject(new Vector3(_last_block.transform.position.x + _block_size, _last_block.transform.position.y, _last_block.transform.position.z));
		if (_spawn_obstacle && _playing) {
			switch (_obstacle_to_spawn) {
				case ObstacleType.Ditch:
					// Recycling the two plain blocks below would fire OnRecycleGroundPlane and
					// spawn extra blocks from inside this call. The flag suppresses that, so the
					// two curved pieces simply replace them and the piece count stays the same.
					_ignore_recycle_callback = true;
					GameObject ditch_block = _curved_right_pool.GetGameObject(_last_block.transform.position);
					_last_block.GetComponent<XDRecycableObject>().RecycleMe();
					_last_block = ditch_block;
					block.GetComponent<XDRecycableObject>().RecycleMe();
					block = _curved_left_pool.GetGameObject(new Vector3(_last_block.transform.position.x + _block_size, _last_block.transform.position.y, _last_block.transform.position.z));
					// calculate the size
					float size = _ditch_size + Random.Range(0.0f, _ditch_size_fluctuation);
					// Widens the gap by shifting the far edge right. A ditch size of 2 plus up to
					// 0.5 fluctuation adds 2 to 2.5 units, and later blocks chain from this
					// shifted piece.
					block.transform.Translate(size, 0.0f, 0.0f);
					_ignore_recycle_callback = false;
					break;
				case ObstacleType.Ground:
					// spawn the slowdown obstacle on the new spawned terrain block
					GameObject slowdown = _obstacle_pool.GetGameObject();
					// Block size 10 gives a random x within 5 units either side of the block's
					// position.
					float left = (block.transform.position.x - (_block_size >> 1));
					float right = (block.transform.position.x + (_block_size >> 1));
					Vector3 pos = slowdown.transform.position;
					pos.x = Random.Range(left, right);
					slowdown.transform.position = pos;
					break;
			}
			// Each flag yields one obstacle; if the flag is raised again before a spawn, only the
			// latest type is used.
			_spawn_obstacle = false;
		}
		_last_block = block;
	}
	
	private bool _ignore_recycle_callback;
	private void OnRecycleGroundPlane(GameObject obj) {
		// Replacements spawn only during play or before the first game. After a reset, recycled
		// pieces are not replaced until OnGameStart rebuilds the chain.
		if (_playing || _spawn_initial_planes) {
			if (!_ignore_recycle_callback) {
				SpawnGroundPlane();
			}
		}
	}
	
	private IEnumerator ObstacleSpawn() {
		while (true) {
			yield return new WaitForSeconds(_obstacle_spawn_rate + Random.Range(0.0f, _obstacle_spawn_rate_fluctuate));
			// The integer Random.Range excludes its upper bound, so Count = 2 gives Ground or
			// Ditch.
			_obstacle_to_spawn = (ObstacleType)Random.Range(0,(int)ObstacleType.Count);
			_spawn_obstacle = true;
		}
	}
	
	private void Update() {
		// With acceleration 0.01, the ditch grows 0.6 per minute and its fluctuation 0.3 per
		// minute.
		_ditch_size += _ditch_size_acceleration * Time.deltaTime;
		_ditch_size_fluctuation += (_ditch_size_acceleration * 0.5f) * Time.deltaTime;
	}
	
	enum ObstacleType {
		Ground = 0,
		Ditch,
		/// <summary>
		/// Not a real type; its value is the number of types drawn from in ObstacleSpawn.
		/// </summary>
		Count,
	}
}
