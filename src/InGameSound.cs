/*
 * Mutes the attached AudioSource on the OnPlayerDeath message and restores the volume captured in
 * Start on the OnGameStart message.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class InGameSound : MonoBehaviour
{
    private AudioSource _source;
    private float _volume = 1;

    private void Start()
    {
        this._source = GetComponent<AudioSource>();
        this._volume = this._source.volume;
    }
    
    private void OnPlayerDeath()
    {
        this._source.volume = 0;
    }
    
    private void OnGameStart()
    {
        this._source.volume = this._volume;
    }
}
