using UnityEngine;

/// <summary>
/// Checks no game state, so it keeps moving after the player dies.
/// </summary>
public class backterrain_mover : MonoBehaviour
{
	
	void Update ()
	{
		//move this terrain slower than the other one to give it the impression of being further 
		transform.Translate(new Vector3(-Player.Speed * .75f * Time.deltaTime, 0.0f, 0.0f));
	
	}
}
