/*
 * Sets a fixed isometric-style rotation once at start, then leaves the transform alone.
 */
using UnityEngine;

public class XDIsoRotation : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		Quaternion iso_rot = Quaternion.identity;
		iso_rot *= Quaternion.Euler(0, 0, -35.264f);
		iso_rot *= Quaternion.Euler(-45, 0, 0);
		this.transform.rotation = iso_rot;
	}
	
	
}
