/*
 * Shows a pulsing prompt from game start until the first mouse press and hides it on player death.
 */
using UnityEngine;
using System.Collections;

public class TapText : MonoBehaviour {
	private MeshRenderer _renderer;
	public float _pulse_frequency = 1.0f;
	public float _pulse_scale = 0.5f;
	private Vector3 _scale_amount = Vector3.zero;
	private Vector3 _original_scale = Vector3.zero;
	
	private void Awake() {
		_renderer = GetComponent<MeshRenderer>();
		renderer.enabled = false;
		_scale_amount = new Vector3(_pulse_scale, _pulse_scale, _pulse_scale);
		_original_scale = transform.localScale;
	}
	
	private void OnGameStart() {
		_renderer.enabled = true;
		StartCoroutine(WaitForTap());
	}
	
	private void OnPlayerDeath() {
		_renderer.enabled = false;
		StopAllCoroutines();
	}
	
	private IEnumerator WaitForTap() {
		while (!Input.GetMouseButtonDown(0)) {
			// Scale oscillates around the original. Scale 1 with pulse 0.5 ranges from 0.5 to 1.5,
			// with a period of 2π divided by _pulse_frequency seconds.
			transform.localScale = _original_scale + _scale_amount * Mathf.Sin(_pulse_frequency * Time.time);
			yield return null;
		}
		_renderer.enabled = false;
	}
}
