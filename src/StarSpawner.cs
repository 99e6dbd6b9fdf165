/*
 * Keeps a chain of pooled background stars. Each new star is placed up to 10 units right of the
 * previous one, at a random height in the upper viewport band and with a random uniform scale. The
 * pool's recycle callback spawns a replacement for each recycled star while playing or while
 * _spawn_initial_stars is set. The first batch is placed in Start, or in OnGameStart when initial
 * spawning is off.
 */
using UnityEngine;

public class StarSpawner : MonoBehaviour {
	// objects
	public XDVaryingGameObjectPool _star_pool;
	
	// values
	public int _start_spawn_count = 10;
	public float _upper_viewport_val = 1.0f;
	public float _lower_viewport_val = 0.7f;
	public float _upper_scale = 1.0f;
	public float _lower_scale = 0.25f;
	
	private bool _spawn_initial_stars = true;
	private GameObject _last_star;
	private bool _playing;
	
	private void Start() {
		_star_pool.SetRecycleCallback(OnRecycleStar);
		if (_spawn_initial_stars) {
			// Viewport x 0 is the left edge, and y between 0.7 and 1.0 is the top 30% of the
			// screen.
			Vector3 world_point = Camera.main.ViewportToWorldPoint(new Vector3(0, Random.Range(_lower_viewport_val, _upper_viewport_val), 0));
			world_point.z = 0.0f;
			_last_star = _star_pool.GetGameObject(world_point);
			for (int i = 0; i < (_start_spawn_count - 1); ++i) {
				SpawnStar();
			}
		}
	}
	
	private Vector3 RandomPosition() {
		Vector3 world_point = Camera.main.ViewportToWorldPoint(new Vector3(0, Random.Range(_lower_viewport_val, _upper_viewport_val), 0));
		// X comes from the previous star, so the chain grows rightward; a last star at x 4 puts
		// the next one in [4, 14].
		world_point.x = _last_star.transform.position.x + Random.Range(0.0f, 10.0f);
		world_point.z = 0.0f;
		return world_point; 
	}
	
	private void OnGameStart() {
		_playing = true;
		if (!_spawn_initial_stars) {
			_last_star = _star_pool.GetGameObject();
			_last_star.transform.position = RandomPosition();
			for (int i = 0; i < (_start_spawn_count - 1); ++i) {
				SpawnStar();
			}
		}
	}
	
	private void OnPlayerDeath() {
		_playing = false;
	}
	
	public void SpawnStar() {
		GameObject star = _star_pool.GetGameObject(RandomPosition());
		// One random factor is used for all axes, keeping star proportions between 0.25 and 1
		// scale.
		float scaled = Random.Range(_lower_scale, _upper_scale);
		star.transform.localScale = new Vector3(scaled, scaled, scaled);
		_last_star = star;
	}
	
	private void OnRecycleStar(GameObject obj) {
		if (_playing || _spawn_initial_stars) {
			SpawnStar();
		}
	}
}
