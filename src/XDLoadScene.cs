using UnityEngine;

/// <summary>
/// Loads the named scene as soon as this object starts.
/// </summary>
public class XDLoadScene : MonoBehaviour 
{
    public string _name;


    // Use this for initialization
    void Start () 
    {
		Application.LoadLevel(_name);
	}
	
	
}
