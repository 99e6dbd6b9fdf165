using UnityEngine;

/// <summary>
/// Button driven by a 2D collider: a press that begins over it enters Down, and the matching
/// release fires the up callback with whether it ended over the button.
/// </summary>
public class XDButton : MonoBehaviour 
{
    public delegate void ButtonDownAction();
    public delegate void ButtonUpAction(bool finger_over);

    public enum State { Down, Up };

    private State _state;
    private int _finger_id;
    public Camera _camera;

    private ButtonDownAction _button_down_action;
    private ButtonUpAction _button_up_action;

    private void Start()
    {
        _state = State.Up;

        if (_camera == null)
        {
			//Search all parents for camera
			_camera = XDUIUtils.FindCamera (transform);
        }
    }

    private void Update()
    {
        switch (_state)
        {
            case State.Up:
                UpUpdate();
                break;
            case State.Down:
                DownUpdate();
                break;
            default:
                break;
        }
    }

    private void DownUpdate()
    {
        // A finger id of -1 marks a press that came from the mouse rather than a touch.
        if(_finger_id == -1)
        {
            //Mouse based input
            if(Input.GetMouseButtonUp(0))
            {
                ButtonUpCheck((Vector2)Input.mousePosition);
            }
        }
        else
        {
            //Touch based input
            foreach(Touch t in Input.touches)
            {
                // Only the finger that started the press can release it; other touches ending are
                // ignored.
                if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    if(t.fingerId == _finger_id)
                    {
                        ButtonUpCheck(t.position);
                        return;
                    }
                }
            }
        }
    }

    private void ButtonUpCheck(Vector2 up_pos)
    {
        bool finger_over_button = false;

        // The up callback fires even when the release is off the button, so callers decide from
        // finger_over whether to act.
        if (this.collider2D.OverlapPoint(_camera.ScreenToWorldPoint(up_pos)))
        {
            finger_over_button = true;
        }

        if (_button_up_action != null)
        {
            _button_up_action.Invoke(finger_over_button);
        }

        _state = State.Up;
    }

    private void UpUpdate()
    {
        //touch based input
        foreach(Touch t in Input.touches)
        {
            if(t.phase == TouchPhase.Began)
            {
                if (ButtonDownCheck(t.position, t.fingerId)) { return; }
            }
        }

        //mouse based input
        if (Input.GetMouseButtonDown(0))
        {
            if (ButtonDownCheck(Input.mousePosition, -1)) { return; }
        }
    }

    private bool ButtonDownCheck(Vector2 click_pos, int finger_id)
    {

    	// While the login wrapper reports a popup, presses are swallowed so buttons under it do
    	// not fire.
    	if(XDFacebookWrap.IsPopup() == true)
    	{
    		return false;
    	}

        // The screen point is converted with this button's camera; a missing camera makes this
        // throw.
        if (this.collider2D.OverlapPoint(_camera.ScreenToWorldPoint(click_pos)))
        {
            //call action and enter down state
            if (_button_down_action != null)
            {
                _button_down_action.Invoke();
            }
            _state = State.Down;
            _finger_id = finger_id;
            return true;
        }

        return false;
    }

    //Method to register a down function with the button
    public void SetDownCallback(ButtonDownAction callback)
    {
        _button_down_action = callback;
    }

    //Method to register a up function with the button
    public void SetUpCallback(ButtonUpAction callback)
    {
        _button_up_action = callback;
    }

    //Static method to call button based on name
    //I dont know if this is a good idea, initally it looks better
    //but this will only work becasue names are unique in a unity scene
    public static void SetDownCallback(ButtonDownAction callback, string button_name)
    {
        GameObject button_game_obj = GameObject.Find(button_name);

        if(button_game_obj == null)
        {
            return;
        }

        XDButton button = button_game_obj.GetComponent<XDButton>();

        if(button == null)
        {
            return;
        }

        button.SetDownCallback(callback);
    }
    //Same as above, but for up methods
    public static void SetUpCallback(ButtonUpAction callback, string button_name)
    {
        GameObject button_game_obj = GameObject.Find(button_name);

        if (button_game_obj == null)
        {
            return;
        }

        XDButton button = button_game_obj.GetComponent<XDButton>();

        if (button == null)
        {
            return;
        }

        button.SetUpCallback(callback);
    }

    //same as above, but take a reference to the gameobject instead of looking for it with the object_button.
    public static void SetDownCallback(ButtonDownAction callback, GameObject object_button)
    {
        XDButton button = object_button.GetComponent<XDButton>();

        if (button == null)
        {
            return;
        }

        button.SetDownCallback(callback);
    }
    //Same as above, but for up methods
    public static void SetUpCallback(ButtonUpAction callback, GameObject object_button)
    {
        XDButton button = object_button.GetComponent<XDButton>();

        if (button == null)
        {
            return;
        }

        button.SetUpCallback(callback);
    }

}
