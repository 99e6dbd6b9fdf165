/*
 * Makes the ent hop over gaps. Each physics step it casts a 10-unit line straight down from an
 * offset point. With no collider on _mask below, it starts rising; when ground returns, it
 * descends and resumes walking. The coroutines are started and stopped by name so that each state
 * change cancels the other motion.
 */
using UnityEngine;
using System.Collections;

public class HappyFunTimeJumpingEnt : MonoBehaviour {
	public Vector2 _trigger_pos;
	public LayerMask _mask;
	public float _jump_height = 1.0f;
	public float _jump_speed = 1.0f;
	public Transform _animated_char;
	public FootstepSounds _footsteps;
	private bool _is_jumping;
	private EntMover _ent;
	
	void Awake() {
		_ent = GetComponent<EntMover>();
	}
	
	void FixedUpdate() {
		// The probe point is offset by _trigger_pos, so it can detect a gap away from the ent's
		// origin. OnDrawGizmosSelected draws the same line.
		Vector2 pos = ((Vector2)transform.position + _trigger_pos);
		RaycastHit2D hit = Physics2D.Linecast (pos, pos - Vector2.up * 10, _mask);
		if (hit.collider == null) {
			if (!_is_jumping) {
				StopCoroutine("StopJump");
				StartCoroutine("StartJump");
			}
		} else {
			if (_is_jumping) {
				StopCoroutine("StartJump");
				StartCoroutine("StopJump");
			}
		}
	}
	
	private IEnumerator StartJump() {
		_footsteps.Stop();
		_animated_char.animation.Play("EntJump");
		_is_jumping = true;
		// Rises to world y _jump_height at _jump_speed per second. For example, speed 1 with a
		// 0.02 s fixed step climbs 0.02 per step.
		while (transform.position.y < _jump_height) {
			transform.Translate(0.0f, _jump_speed * Time.fixedDeltaTime, 0.0f);
			yield return new WaitForFixedUpdate();
		}
	}
	
	private IEnumerator StopJump() {
		_is_jumping = false;
		// Descends until world y is 3.0.
		while (transform.position.y > 3.0f) {
			transform.Translate(0.0f, -_jump_speed * Time.fixedDeltaTime, 0.0f);
			yield return new WaitForFixedUpdate();
		}
		if (!_ent._about_to_kill_player) {
			_animated_char.animation.Play("EntWalk");
			_footsteps.Play();
		}
	}
	
	void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Vector2 pos = ((Vector2)transform.position + _trigger_pos);
		Gizmos.DrawLine(pos, pos - Vector2.up * 10);
	}
}
