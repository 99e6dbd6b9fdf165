/*
 * Counts the timer down each frame and destroys the whole object once it drops below zero.
 */
using UnityEngine;

public class XDTimedKillSelf : MonoBehaviour
{
	public float _time_to_death = 1.0f;
	
	void Start()
	{
	}
		
	void Update()
	{
		_time_to_death -= Time.deltaTime;
		if(_time_to_death < 0.0f)
		{
			Destroy( this.gameObject );
		}
	}
}
