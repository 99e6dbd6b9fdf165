/*
 * Pushes the rigidbody left with force _air_friction every physics step, slowing rightward motion.
 */
using UnityEngine;

public class SawFriction : MonoBehaviour {
	public float _air_friction = 1.0f;
	
	private void FixedUpdate() {
		rigidbody2D.AddForce(-Vector2.right * _air_friction);
	}
}
