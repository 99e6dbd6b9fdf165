using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Keeps one disabled instance of each popup prefab, found by its prefab name, and shows or hides
/// it through static calls.
/// </summary>
public class XDPopupManager : MonoBehaviour
{
    public List<GameObject> _popup_prefabs = new List<GameObject>();
    private List<GameObject> _pooled_popups = new List<GameObject>();

    private Dictionary<string, int> _index_dictionary = new Dictionary<string, int>();

    //Static var points to running instance of manager (should be singleton anyway)
    private static XDPopupManager _running_instance = null;

    private bool _has_loaded = false;

    void Awake()
    {
        // Only the first manager pools popups; later managers stay idle.
        if(_running_instance == null)
        {
            _running_instance = this;
			PoolPopups();
        }
    }

    //pool an instace of each popup prefab and populate the dictionary
    private void PoolPopups()
    {
        for(int i = 0; i < _popup_prefabs.Count; i++)
        {
            GameObject popup_instance = Instantiate(_popup_prefabs[i], _popup_prefabs[i].transform.position, _popup_prefabs[i].transform.rotation) as GameObject;
            //avoid the cloned catch all word in names
            popup_instance.name = popup_instance.name.Remove(popup_instance.name.IndexOf('('));

            popup_instance.SetActive(false);
            popup_instance.transform.parent = transform;
            // Duplicate prefab names overwrite the index, leaving the earlier instance unreachable
            // by name.
            _index_dictionary[popup_instance.name] = i;
            _pooled_popups.Add(popup_instance);
        }

        _has_loaded = true;
    }

    private bool DoesPopupExist(string popup_id)
    {
        return _index_dictionary.ContainsKey(popup_id);
    }

    /// <summary>
    /// Returns false when there is no manager or no popup with that name.
    /// </summary>
    public static bool DisplayPopup(string name)
    {
        if(_running_instance != null)
        {
            if(_running_instance._index_dictionary.ContainsKey(name))
            {
                _running_instance._pooled_popups[_running_instance._index_dictionary[name]].SetActive(true);
                return true;
            }
            else
            {
                return false;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Unknown names or a missing manager are ignored silently.
    /// </summary>
    public static void HidePopup(string name)
    {
        //Some safety code here, should never ever error though since
        //these functions are used over and over durring game play
        if(_running_instance != null)
        {
            if(_running_instance._index_dictionary.ContainsKey(name))
            {
                _running_instance._pooled_popups[_running_instance._index_dictionary[name]].SetActive(false);
            }
        }
    }

    public static bool HasLoaded()
    {
        if(_running_instance != null)
        {
            return _running_instance._has_loaded;
        }

        return false;
    }

	/// <summary>
	/// Finds a direct child named button_id in the popup and sets its down callback; returns false
	/// at any missing step.
	/// </summary>
	public static bool RegisterButtonCallback(string popup_id, string button_id, XDButton.ButtonDownAction callback)
	{
		if(HasLoaded() == false)
		{
			return false;
		}

		if(_running_instance != null)
		{
			if(_running_instance._index_dictionary.ContainsKey(popup_id))
			{
				//Grab object in dictionary
				GameObject popup_instance = _running_instance._pooled_popups[_running_instance._index_dictionary[popup_id]];

				//Find button_id as a child of popup_instance
				Transform button_instance = popup_instance.transform.FindChild(button_id);

				if(button_instance != null)
				{
					//Grab button class
					XDButton button = button_instance.GetComponent<XDButton>();
						
					//Make sure class is not null
					if(button != null)
					{
						button.SetDownCallback(callback);
						return true;
					}
				}
			}
		}

		return false;
	}

    /// <summary>
    /// Unlike the down version this does not check HasLoaded first.
    /// </summary>
    public static bool RegisterButtonCallback(string popup_id, string button_id, XDButton.ButtonUpAction callback)
    {
        if (_running_instance != null)
        {
            if (_running_instance._index_dictionary.ContainsKey(popup_id))
            {
                //Grab object in dictionary
                GameObject popup_instance = _running_instance._pooled_popups[_running_instance._index_dictionary[popup_id]];

                //Find button_id as a child of popup_instance
                Transform button_instance = popup_instance.transform.FindChild(button_id);

                if (button_instance != null)
                {
                    //Grab button class
                    XDButton button = button_instance.GetComponent<XDButton>();

                    //Make sure class is not null
                    if (button != null)
                    {
                        button.SetUpCallback(callback);
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
