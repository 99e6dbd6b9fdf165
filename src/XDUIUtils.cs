/*
 * Walks from a transform up through its parents for the first Camera, falling back to Camera.main.
 */
using UnityEngine;

public class XDUIUtils
{
	public static Camera FindCamera(Transform t)
	{
		Camera cam = null;
		while(t != null)
		{
			cam = t.GetComponent<Camera>();
			if(cam != null)
			{
				return cam;
			}
			
			t = t.parent;	
		}
		
		
		if(cam == null)
		{
			cam = Camera.main;	
		}
		
		return cam;
	}
}
