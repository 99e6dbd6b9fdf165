/*
 * Scrolls the object left at the player's speed times _scale_speed while _playing; speed 10 with
 * scale 0.5 moves 5 units per second. Game start and enabling turn the motion on, and death turns
 * it off.
 */
using UnityEngine;

public class TerrainMover : MonoBehaviour {
	private bool _playing;
	private bool _player_dead;
	
	public float _scale_speed = 1.0f;
	
	private void OnEnable() {
		if (!_player_dead) {
			_playing = true;
		}
	}
	
	private void OnDisable() {
		if (!_player_dead) {
			_playing = false;
		}
	}
	
	void Update() {
		if (_playing) {
			transform.Translate(new Vector3(-Player.Speed * Time.deltaTime * _scale_speed, 0.0f, 0.0f));
		}
	}
	
	void OnPlayerDeath() {
		_playing = false;
	}
	
	void OnGameStart() {
		_playing = true;
	}
}
