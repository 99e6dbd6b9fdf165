/*
 * Slides the object left at _speed units per second, regardless of the player's speed.
 */
using UnityEngine;

public class StarMover : MonoBehaviour {
	public float _speed = 10.0f;
	
	private void Update() {
		transform.Translate(new Vector3(-_speed * Time.deltaTime, 0.0f, 0.0f));
	}
}
