/*
 * Shows recent log messages as on-screen labels in debug builds, each for a set number of seconds.
 * Log and PrintLine add to a static list and also write to the console. Update ages each message
 * and drops expired ones, and OnGUI draws what remains. In non-debug builds the object destroys
 * itself in Awake and the static calls add nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class XDOnScreenDebug : MonoBehaviour 
{
    public Color _text_color = Color.green;

    private GUIStyle _style = new GUIStyle();

    public class OnScreenDebugMessage
    {
        public OnScreenDebugMessage(string message, float lifetime)
        {
            _message = message;
            _life_time = lifetime;
        }

        public void Update(float delta_time)
        {
            _current_time_alive += delta_time;
        }

        public bool ShouldRemoveFromList()
        {
            if (_current_time_alive >= _life_time)
            {
                return true;
            }

            return false;
        }

        public string Text
        {
            get { return _message; }
        }

        private float _life_time;
        private float _current_time_alive;
        private string _message = string.Empty;
    }

    /// <summary>
    /// Static, so Log can be called from anywhere without a reference to the component.
    /// </summary>
    private static List<OnScreenDebugMessage> _message_list = new List<OnScreenDebugMessage>();


    void Awake()
    {
		if(!Debug.isDebugBuild)
		{
			Destroy(this.gameObject);
		}
		else
		{
        	DontDestroyOnLoad(transform);
       		_style.normal.textColor = _text_color;
		}
    }

	// Update is called once per frame
	void Update () 
    {
        for (int i = 0; i < _message_list.Count; i++)
        {
            _message_list[i].Update(Time.deltaTime);

            if (_message_list[i].ShouldRemoveFromList())
            {
                // Stepping i back keeps the next message, now shifted into slot i, from being
                // skipped; for example, removing index 2 of 4 moves the old index 3 to 2.
                _message_list.RemoveAt(i);
                i--;
            }
        }
	}

    void OnGUI()
    {
        for (int i = 0; i < _message_list.Count; i++)
        {
            GUILayout.Label(_message_list[i].Text, _style);
        }
    }

    public static void PrintLine(string log, float lifetime = 10.0f)
    {
		if(Debug.isDebugBuild)
		{
			OnScreenDebugMessage message = new OnScreenDebugMessage(log, lifetime);
			_message_list.Add(message);

			Debug.Log(log);
		}
    }

    public static void Log(string log, float lifetime = 10.0f)
    {
		if(Debug.isDebugBuild)
		{
        	OnScreenDebugMessage message = new OnScreenDebugMessage(log, lifetime);
        	_message_list.Add(message);

        	Debug.Log(log);
		}
    }
}
