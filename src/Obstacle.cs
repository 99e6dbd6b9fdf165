/*
 * On any trigger contact, slows the player by _slowdown_factor, calls the ent in and returns this
 * object to its pool.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	[Range(0.0f, 1.0f)]
	public float _slowdown_factor;
	private XDRecycableObject _recycle;
	
	private void Awake() {
		_recycle = GetComponent<XDRecycableObject>();
	}
	
	private void OnTriggerEnter2D(Collider2D c) {
		Player.ReduceSpeed(_slowdown_factor);
		EntMover.Enable();
		_recycle.RecycleMe();
	}
}
