using UnityEngine;

/// <summary>
/// Helpers for the login wrapper; the wrapper uses only the picture callback.
/// </summary>
public class FBUtil
{
	public delegate void LoadPictureCallback(Texture texture);
}
