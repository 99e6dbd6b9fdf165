using UnityEngine;

public class broadcast_test : MonoBehaviour {	
	/// <summary>
	/// Runs only for a message named exactly GameStart.
	/// </summary>
	private void GameStart() {
		Debug.Log("The game is starting!");
	}
}
