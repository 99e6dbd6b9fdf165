/*
 * Restarts the game under the game root half a second after every second button press.
 */
using UnityEngine;

public class ButtonRetryGame : MonoBehaviour 
{
	private bool _is_down;

	public GameObject _game_root;

	private int _counter;


	void OnPress()
	{
		// Only every second call, starting with the second, schedules Retry.
		if(_is_down)
		{
			this.Invoke("Retry", .5f);
		}

		_is_down = !_is_down;
	}

	void Retry()
	{
		_game_root.BroadcastMessage("OnResetGame", null, SendMessageOptions.DontRequireReceiver);
		_game_root.BroadcastMessage("OnGameStart", null, SendMessageOptions.DontRequireReceiver);
	}
}
