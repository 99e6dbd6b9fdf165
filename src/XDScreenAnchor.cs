/*
 * Moves the object once, at start, so that its world x and/or y lines up with a screen edge or
 * centre line as seen by a camera. Start resolves the camera first. The chosen option then maps to
 * one or two axis clamps. Each clamp converts a screen pixel coordinate to world space and
 * overwrites only that axis of the position.
 */
using UnityEngine;

public class XDScreenAnchor : MonoBehaviour
{
	public ClampingOptions _clamp_option;
	public enum ClampingOptions
	{
		None,
		Right,
		Left,
		Top,
		Bottom,
		Top_Left,
		Top_Right,
		Bottom_Left,
		Bottom_Right,
		HCenter,
		VCenter,
		Center
	};
	public Camera _camera;
	
	void Start () 
	{
		// An unset camera is looked up from this transform upward, falling back to the main
		// camera.
		if(_camera == null)
		{
			_camera = XDUIUtils.FindCamera( transform );
		}

		switch( _clamp_option )
		{
			case ClampingOptions.Right:
				ClampRight();
				break;
			case ClampingOptions.Left:
				ClampLeft();
				break;
			case ClampingOptions.Bottom:
				ClampBottom();
				break;
			case ClampingOptions.Top:
				ClampTop();
				break;
			case ClampingOptions.Top_Left:
				ClampLeft();
				ClampTop();
				break;
			case ClampingOptions.Top_Right:
				ClampRight();
				ClampTop();
				break;
			case ClampingOptions.Bottom_Left:
				ClampLeft();
				ClampBottom();
				break;
			case ClampingOptions.Bottom_Right:
				ClampRight();
				ClampBottom();
				break;
			case ClampingOptions.HCenter:
				ClampHCenter();
				break;
			case ClampingOptions.VCenter:
				ClampVCenter();
				break;
			case ClampingOptions.Center:
				ClampHCenter();
				ClampVCenter();
				break;
			case ClampingOptions.None:
				break;
		}
	}

	private void ClampRight()
	{
		HClamp( Screen.width );
	}

	private void ClampLeft()
	{
		HClamp( 0 );
	}

	private void ClampBottom()
	{
		VClamp( 0 );
	}


	private void ClampTop()
	{
		VClamp( Screen.height );
	}


	private void ClampHCenter()
	{
		// Integer division: a width of 801 gives screen x 400.
		HClamp( Screen.width/2 );
	}

	private void ClampVCenter()
	{
		VClamp( Screen.height/2 );
	}

	private void HClamp(float screen_pos)
	{
		// Only the x result is used; for example Right passes Screen.width, so x becomes the world
		// x at the screen's right edge while y and z stay put.
		float new_ws_pos = _camera.ScreenToWorldPoint( new Vector3(screen_pos,0,0) ).x;
		
		Vector3 new_pos = transform.position;
		new_pos.x = new_ws_pos;
		
		transform.position = new_pos;
	}

	private void VClamp(float screen_pos)
	{
		float new_ws_pos = _camera.ScreenToWorldPoint( new Vector3(0,screen_pos,0)).y;
		
		Vector3 new_pos = transform.position;
		new_pos.y = new_ws_pos;
		
		transform.position = new_pos;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawRay( transform.position , Vector3.up );
		Gizmos.DrawRay( transform.position , Vector3.down );
		Gizmos.DrawRay( transform.position , Vector3.left );
		Gizmos.DrawRay( transform.position , Vector3.right );
		
		Gizmos.DrawSphere( transform.position , .25f );
	}
}
