using UnityEngine;

public class DPIScale : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Doubles the scale once on screens wider than 1000 pixels.
		if(Screen.width > 1000)
		{

			Vector3 scale = transform.localScale;

			scale *= 2;

			transform.localScale = scale;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
