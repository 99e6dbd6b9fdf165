/*
 * Keeps this GameObject alive across scene loads from Awake onward.
 */
using UnityEngine;

public class XDMakePersistent : MonoBehaviour 
{
	void Awake () 
	{
	    DontDestroyOnLoad(this.gameObject);
	}
}
