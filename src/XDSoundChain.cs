/*
 * Plays a list of clips one after another, each on its own added AudioSource scheduled on the
 * audio DSP clock.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void IntCallback(int integer);

[System.Serializable]
public class XDSoundClip
{
	public AudioClip _clip;
	public bool _loopable;
}

public class XDSoundChain : MonoBehaviour
{
	public List<XDSoundClip> _clips = new List<XDSoundClip>();
	public bool _play_on_awake = true;
	
	[Range(0.0f, 1.0f)]
	public float _volume = 1.0f;
	
	void Start()
	{
		
		if(_play_on_awake)
		{
			Play();
		}
				
	}
	
	public void Play()
	{
		
		
		double dsp_time = AudioSettings.dspTime;

		
		foreach( XDSoundClip sound_clip in _clips )
		{
			AudioSource source = this.gameObject.AddComponent<AudioSource>();
			source.loop = sound_clip._loopable;
			source.clip = sound_clip._clip;
			source.volume = this._volume;
			
			
			source.playOnAwake = false;
			double channel_length = sound_clip._clip.length;
			
			//Schedule the start time in dsp
			source.PlayScheduled( dsp_time );
			
			
			// Clips of 2 s and 3 s start at t and t+2; a non-loopable clip is stopped exactly when
			// the next one starts, while a loopable one keeps looping.
			dsp_time += channel_length;
			if( !sound_clip._loopable )
			{
				source.SetScheduledEndTime( dsp_time );
			}
		}
	}
	
}
