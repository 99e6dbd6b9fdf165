/*
 * Moves the marker to the saved best distance at start and at each game start, then snaps it onto
 * the first Ground it touches.
 */
using UnityEngine;

public class DistanceMarker : MonoBehaviour {

	bool _fixed;

	public bool _reset_score = true;

	// Use this for initialization
	void Start () {

		// When set, each Start wipes the saved best to -100 before reading it.
		if(_reset_score)
		{
			PlayerPrefs.SetInt("BestDistance", -100);
		}

		int bestdist = PlayerPrefs.GetInt("BestDistance", -100);

		Vector3 p = transform.position;
		p.x = bestdist;
		transform.position = p;
	}

	void OnGameStart()
	{
		_fixed = false;

		int bestdist = PlayerPrefs.GetInt("BestDistance", -100);

		Vector3 p = transform.position;
		p.x = bestdist;
		transform.position = p;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(_fixed)
		{
			return;
		}

		if(other.tag == "Ground")
		{
			_fixed = true;
			Vector3 ground_pos = other.transform.position;

			ground_pos.y = transform.position.y;
			transform.position = ground_pos;

		}
	}
}
