/*
 * Puts the player at ten percent of the view width, then pans the camera between a default
 * position and an ent-revealing position along an animation curve; OnGameStart snaps back without
 * easing.
 */
using UnityEngine;
using System.Collections;

public class CameraMovement : MonoBehaviour 
{
	public float _move_time = 1.5f;

	public Transform _ent_transform;

	public Vector3 _default_pos;
	public Vector3 _show_ent_pos;

	public AnimationCurve _curve;

	public Player _player;

	public Transform _foot_fx;

	void Awake()
	{
		transform.position = _default_pos;

		// calculate player x pos based on % 
		Vector3 left_of_camera = Camera.main.ViewportToWorldPoint(new Vector3(.1f, 0, 0));

		left_of_camera.y = _player.transform.position.y;
		left_of_camera.z = _player.transform.position.z;

		_player._default_pos = left_of_camera;

		_foot_fx.position = new Vector3(left_of_camera.x - .7f, _foot_fx.position.y, _foot_fx.position.z);

		// position ent to left of camera
		
		EntMover ent = _ent_transform.GetComponent<EntMover>();
		ent.CalculateLeftOfCamera();

		// Sets the reveal x so the ent lands where the player's spot was; for example, camera 0,
		// player spot -8 and ent -20 give 0 - (-8 + 20) = -12.
		_show_ent_pos.x = transform.position.x - (left_of_camera.x - ent.transform.position.x);
	}


	public void ShowEnt()
	{
		StartCoroutine(MoveCam(_default_pos, _show_ent_pos, _move_time));
	}


	public void HideEnt()
	{
		StartCoroutine(MoveCam(_show_ent_pos, _default_pos, _move_time));
	}


	IEnumerator MoveCam(Vector3 from, Vector3 to, float time)
	{
		float t = 0;
		float time_recip = 1 / time;
		float cur_time = 0;

		while(cur_time < time)
		{
			cur_time += Time.deltaTime;

			// Time is scaled to 0..1 before sampling the curve, and the last step may overshoot 1
			// slightly.
			t = _curve.Evaluate(cur_time * time_recip);

			transform.position = Vector3.Lerp(from, to, t);

			yield return null;	
		}

		yield break;
	}

	void OnGameStart()
	{
		transform.position = _default_pos;
	}
}
