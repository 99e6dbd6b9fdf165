using UnityEngine;

public class DPIScale : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Doubles the scale once on screens wider than 1000 pixels.
		if(Screen.width > 1000)
		{

			Vector3 a = transform.localScale;

			a *= 2;

			transform.localScale = a;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
