using UnityEngine;

/// <summary>
/// Plays a sound effect when the log stack hits a barricade.
/// Attach this script to the Log anchor GameObject (the one with the Collider2D).
/// The sound plays at the main camera's position so it is always audible.
/// </summary>
public class LogSmash : MonoBehaviour
{
    public AudioClip _smash_sound;

    [Range(0f, 1f)]
    public float _volume = 1f;

    private void Awake()
    {
    }

    /// <summary>
    /// Unity calls this on any trigger contact; one side needs a Rigidbody2D.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        // Playing at the camera avoids distance attenuation.
        AudioSource.PlayClipAtPoint(_smash_sound, Camera.main.transform.position, _volume);
    }
}
