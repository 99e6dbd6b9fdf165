/*
 * Both Unity callbacks are empty, so the component has no behaviour at runtime.
 */
using UnityEngine;

public class SlowdownObstacle : MonoBehaviour {
	private void Start () {
	}
	
	
	private void Update () {
	}
}
