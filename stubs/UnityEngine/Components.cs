// Stand-in for the Unity engine (this machine has none): cameras, renderers, animation and audio.
// Nothing is drawn and no sound is made; each keeps the state that the scripts read.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera whose view maps the whole screen.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The first active camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get { return (Camera)Engine._components.Find(c => c is Camera && ((Camera)c).enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera"); }
		}

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			// Unity treats v.z as a distance in front of the camera, so a camera at z -10 gives
			// world z -10 for v.z 0; this stub returns v.z itself as the world z.
			return new Vector3(p.x + (v.x * 2 - 1) * HalfWidth, p.y + (v.y * 2 - 1) * orthographicSize, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3(((w.x - p.x) / HalfWidth + 1) / 2 * Screen.width, ((w.y - p.y) / orthographicSize + 1) / 2 * Screen.height, w.z);
		}

		internal bool Sees(Vector3 w)
		{
			Vector3 s = WorldToScreenPoint(w);
			return s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		internal bool _visible;
	}

	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public float emissionRate = 10;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Texture : Object
	{
		internal byte[] _bytes;
	}

	/// <summary>Keeps which clip plays and each clip's state.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		string _playing;

		public AnimationState this[string name]
		{
			get
			{
				if (!_states.ContainsKey(name)) _states[name] = new AnimationState();
				return _states[name];
			}
		}

		public bool Play(string animation)
		{
			// Unity's Play returns false when no clip has that name and ends a non-looping clip at
			// its length; this stub accepts any name and IsPlaying stays true until another Play.
			_playing = animation;
			return true;
		}

		public bool IsPlaying(string name) { return _playing == name; }
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public static class AudioSettings
	{
		public static double dspTime { get { return Engine._time; } }
	}

	/// <summary>Plays its clip on the engine's clock: for the clip's length, or on when it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake = true;
		double _start, _end;

		public bool isPlaying
		{
			get { return clip != null && AudioSettings.dspTime >= _start && AudioSettings.dspTime < _end; }
		}

		public void Play() { PlayScheduled(AudioSettings.dspTime); }

		public void PlayScheduled(double time)
		{
			_start = time;
			_end = loop ? double.MaxValue : time + (clip == null ? 0 : clip.length);
		}

		public void SetScheduledEndTime(double time)
		{
			_end = time;
		}

		public void Stop() { _end = double.MinValue; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Engine._to_destroy.Add(System.Tuple.Create((Object)go, Engine._time + clip.length));
		}

		void OnEnable()
		{
			if (playOnAwake) Play();
		}
	}
}
