/*
 * Opens the URL in _link when this object's collider is clicked.
 */
using UnityEngine;

public class LinkButton : MonoBehaviour {
	public string _link = string.Empty;
	
	void OnMouseDown() {
		Debug.Log("Mouse Down");
		Application.OpenURL(_link);
	}
}
