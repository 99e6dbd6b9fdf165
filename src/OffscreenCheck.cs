/*
 * Returns the object to its pool once it passes left of a shared threshold, and also on game reset
 * when _recycle_on_reset is set.
 */
using UnityEngine;

public class OffscreenCheck : MonoBehaviour {
	/// <summary>
	/// Set by TerrainSpawner.Start. The test uses double this value, so a point of -15 recycles
	/// objects left of x -30.
	/// </summary>
	public static float _offscreen_point = 0;
	
	public bool _recycle_on_reset = true;
	private XDRecycableObject _recycle; 
	
	private void Start() {
		_recycle = GetComponent<XDRecycableObject>();
		if (_recycle == null) {
			Debug.Log("could not find recycle");
		}
	}
	
	private void LateUpdate() {
		if (transform.position.x < (_offscreen_point * 2.0f)) {
			_recycle.RecycleMe();
		}
	}
	
	private void OnResetGame() {
		if (_recycle_on_reset) {
			_recycle.RecycleMe();
		}
	}
}
