/*
 * Plays footsteps as a loop of randomly chosen clips, one every _clip_rotation_time seconds, each
 * at a random pitch. Play refills the clip lists and starts StartSteps; Stop ends the loop.
 * Playback starts from playOnAwake, from becoming visible when _trigger_on_visible is set, or
 * otherwise from OnGameStart. OnPlayerDeath stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class FootstepSounds : MonoBehaviour {
	public List<AudioClip> _clips = new List<AudioClip>();
	public float _start_clip_rotation_time = 1.0f;
	public float _pitch_upper_bound = 1.0f;
	public float _pitch_lower_bound = 1.0f;
	public bool _trigger_on_visible;
	
	private List<AudioClip> _used = new List<AudioClip>();
	private List<AudioClip> _un_used = new List<AudioClip>();
	private float _clip_rotation_time = 1.0f;
	private float _start_speed;
	private AudioSource _source;
	private bool _take_from_used;
	private bool _visible;
	private bool _playing;
	
	private void Start() {
		_source = GetComponent<AudioSource>();
		if (_source.playOnAwake) {
			Play();
		}
	}
	
	private void OnBecameVisible() {
		_visible = true;
		if (_trigger_on_visible) {
			Play();
		}
	}
	
	private void OnBecameInvisible() {
		_visible = false;
		if (_trigger_on_visible) {
			Stop();
		}
	}
	
	public void OnGameStart() {
		if (!_trigger_on_visible) {
			Play();
		}
	}
	
	public void OnPlayerDeath() {
		Stop();
	}
	
	private IEnumerator StartSteps() {
		while (true) {
			_source.clip = RandomClip();
			// Equal bounds (both default to 1) give a constant pitch.
			_source.pitch = Random.Range(_pitch_lower_bound, _pitch_upper_bound);
			_source.Play();
			yield return new WaitForSeconds(_clip_rotation_time);
		}
	}
	
	/// <summary>
	/// Draws from one list and moves the clip to the other, switching source once a list empties.
	/// With clips A, B and C, three calls return each clip once in random order, and the next three
	/// draw them back. Each clip therefore plays once per pass.
	/// </summary>
	private AudioClip RandomClip() {
		if (_take_from_used) {
			int index = Random.Range(0, _used.Count);
			AudioClip clip = _used[index];
			_used.RemoveAt(index);
			_un_used.Add(clip);
			if (_used.Count == 0) {
				_take_from_used = false;
			}
			return clip;
		} else {
			int index = Random.Range(0, _un_used.Count);
			AudioClip clip = _un_used[index];
			_un_used.RemoveAt(index);
			_used.Add(clip);
			if (_un_used.Count == 0) {
				_take_from_used = true;
			}
			return clip;
		}
	}
	
	public void Stop() {
		_playing = false;
		StopAllCoroutines();
	}
	
	public void Play() {
		// Guards against restarts when both visibility and game start call Play.
		if (_playing) {
			return;
		}
		if (_trigger_on_visible) {
			if (!_visible) {
				return;
			}
		}
		_playing = true;
		
		// Ends any running loop and begins a fresh pass with every clip unplayed.
		StopAllCoroutines();
		_start_speed = Player.Speed;
		_clip_rotation_time = _start_clip_rotation_time;
		_used.Clear();
		_un_used.Clear();
		foreach (AudioClip s in _clips) { _un_used.Add(s); }
		_take_from_used = false;
		StartCoroutine(StartSteps());
	}
}
