/*
 * Broadcasts OnGameStart to the game root half a second after every second OnPress call.
 */
using UnityEngine;

public class ButtonStartGame : MonoBehaviour 
{
	private bool _is_down;

	public GameObject _game_root;

	private int _counter;


	void OnPress()
	{
		if(_is_down)
		{
			this.Invoke("StartGame", .5f);
		}

		_is_down = !_is_down;
	}

	void StartGame()
	{
		_game_root.BroadcastMessage("OnGameStart", null, SendMessageOptions.DontRequireReceiver);
	}
}
