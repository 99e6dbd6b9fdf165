using UnityEngine;

public class broadcast_test : MonoBehaviour {	
	/// <summary>
	/// Runs when the game broadcasts OnGameStart.
	/// </summary>
	private void OnGameStart() {
		Debug.Log("The game is starting!");
	}
}
