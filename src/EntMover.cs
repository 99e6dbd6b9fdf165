/*
 * Moves the chasing ent along x relative to the player and kills the player on contact. The static
 * Enable, reached through _instance, puts the ent at a point left of the camera. It then runs
 * EntUpdate with a speed fixed at Player.Speed plus _catchup_speed. If the ent drifts back to x
 * -15 it hides itself. On contact during play it broadcasts OnPlayerDeath from GameRoot and plays
 * the attack, first waiting for an airborne player to land. Awake must run before Enable, which
 * reads _instance.
 */
using UnityEngine;
using System.Collections;

public class EntMover : MonoBehaviour {
	public CameraMovement _cam_movement;
	public float _catchup_speed = 2.0f;
	private float _speed;
	
	private static EntMover _instance;
	private bool _is_enabled;
	private GameObject _game_root;
	private bool _playing;

	public AudioSource _attacking_sound;
	public FootstepSounds _footsteps;
	public Transform _animated_char;
	public bool _about_to_kill_player;

	private Vector3 _left_of_camera = Vector3.zero;
	
	private void Awake() {
		_instance = this;
		_game_root = GameObject.Find("GameRoot");
	}
	
	public void CalculateLeftOfCamera() {
		// get the box collider
		BoxCollider2D coll = GetComponent<BoxCollider2D>();
		// get the far left edge of the screen
		Vector3 far_left_point = Camera.main.ViewportToWorldPoint(Vector3.zero);
		// Keep the ent's own y and z so that only x moves to the screen's left edge.
		far_left_point.y = transform.position.y;
		far_left_point.z = transform.position.z;
		// offset it to the entire length of the collider
		far_left_point.x -= (coll.size.x + coll.center.x + 2.0f);
		// set the start position
		_left_of_camera = far_left_point;
		// Example: left edge -8, collider size 3 and center 0.5 give -8 - (3 + 0.5 + 2) = -13.5.
		// Enable, MoveAtPlayerSpeed and OnResetGame all place the ent back at this stored point.
		transform.position = _left_of_camera;
	}
	
	/// <summary>
	/// Started on this instance from TerrainSpawner.Start. Keeps the ent parked at the left point
	/// and flagged enabled until OnGameStart sets _playing. Then it hides the ent display and
	/// clears the flag so a later Enable can bring the ent in.
	/// </summary>
	public IEnumerator MoveAtPlayerSpeed() {
		_instance._is_enabled = true;
		// put it back to the left side of the screen
		_instance.transform.position = _left_of_camera;
		_speed = Player.Speed;
		while (!_playing) {
			yield return null;
		}
		_cam_movement.HideEnt();
		_is_enabled = false;
	}
	
	private IEnumerator EntUpdate() {
		while (true) {
			// The ent moves by the speed difference each second. With catchup 2 and an unchanged
			// player speed, it gains 2 units per second. If the player speeds past _speed, the ent
			// falls back.
			transform.Translate(new Vector3((_speed - Player.Speed) * Time.deltaTime, 0.0f, 0.0f));
			// Once it has fallen this far left, the chase ends and Enable may start it again.
			if (transform.position.x <= -15.0f) {
				_instance._cam_movement.HideEnt();
				_is_enabled = false;
				break;
			}
			yield return null;
		}
	}
	
	private IEnumerator SmashPlayer() {
		// HappyFunTimeJumpingEnt reads this flag so a landing jump does not resume walking during
		// the attack.
		_about_to_kill_player = true;
		_footsteps.Stop();
		_animated_char.animation.Play("EntAttack");
		_attacking_sound.Play();
		// Waits out the full attack sound before the death menu appears.
		yield return new WaitForSeconds(_attacking_sound.clip.length);
		ShowPopupOnDeath.ShowMenu();
	}
	
	// broadcast messages
	private void OnGameStart() {
		_playing = true;
		_animated_char.animation.Play("EntWalk");
	}
	
	private void OnPlayerDeath() {
		// Ends EntUpdate so the ent stops moving once the player is dead.
		StopAllCoroutines();
		_playing = false;
	}
	
	private void OnResetGame() {
		StopAllCoroutines();
		_instance._is_enabled = false;
		_instance.transform.position = _left_of_camera;
		_about_to_kill_player = false;
	}
	
	// waits until the player lands on the ground and then destroys him
	private IEnumerator WaitForPlayerToLand(Player player) {
		// Stops the chase so that only this coroutine moves the ent.
		StopCoroutine("EntUpdate");
		StopCoroutine("MoveAtPlayerSpeed");
		// Freezes the ent's speed at the player's current speed, so it keeps pace until the
		// player's speed changes.
		_speed = Player.Speed;
		while (!player._can_jump) {
			transform.Translate(new Vector3((_speed - Player.Speed) * Time.deltaTime, 0.0f, 0.0f));
			yield return null;
		}
		
		// After the player lands, the ent keeps pace for a further 0.8 seconds before the kill.
		float wait = 0.8f;
		float cur = 0.0f;
		while (cur < wait) {
			transform.Translate(new Vector3((_speed - Player.Speed) * Time.deltaTime, 0.0f, 0.0f));
			cur += Time.deltaTime;
			yield return null;
		}
		_game_root.BroadcastMessage("OnPlayerDeath", null, SendMessageOptions.DontRequireReceiver);
		StartCoroutine(SmashPlayer());
	}
	
	private void OnTriggerEnter2D(Collider2D other) {
		// Contacts count only from objects tagged Player, and only while a game is running.
		if (other.tag == "Player" && _playing) {
			Player p = other.gameObject.GetComponent<Player>();
			if (p._can_jump) {
				// kill the player
				_game_root.BroadcastMessage("OnPlayerDeath", null, SendMessageOptions.DontRequireReceiver);
				StartCoroutine(SmashPlayer());
			} else {
				// the player is in the air!
				StartCoroutine(WaitForPlayerToLand(p));
			}
		}
	}
	
	public static void Enable() {
		// Repeat calls are ignored during a chase, so hitting a second obstacle does not reset the
		// ent's position or speed.
		if (!_instance._is_enabled) {
			_instance._cam_movement.ShowEnt();
			_instance._is_enabled = true;
			_instance.transform.position = _instance._left_of_camera;
			_instance._speed = Player.Speed + _instance._catchup_speed;
			_instance.StartCoroutine("EntUpdate");
		}
	}
}
