using UnityEngine;

public class AnimSpeed : MonoBehaviour {

	public float _speed = 1.0f;
	public string _animation = "Take 001";

	// Use this for initialization
	void Start () {

		// Needs a clip named _animation on this object's Animation component.
		animation[_animation].speed = _speed;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
