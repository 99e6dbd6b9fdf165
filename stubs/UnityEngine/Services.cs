// Stand-in for the Unity engine (this machine has none): time, screen, input, logging, scenes,
// prefs, the immediate GUI and web requests.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return (float)Engine._time; } }

		/// <summary>The frame's time, or the fixed step inside FixedUpdate.</summary>
		public static float deltaTime { get { return Engine._in_fixed ? fixedDeltaTime : Engine._delta; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Input as the host sets it through Engine.</summary>
	public static class Input
	{
		internal static bool _held, _down, _up;
		internal static Touch[] _touches = new Touch[0];

		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get { return _touches; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
		public static bool GetMouseButton(int button) { return button == 0 && _held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; private set; }

		/// <summary>Destroys every object not kept by DontDestroyOnLoad.</summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			foreach (GameObject go in Engine._objects)
			{
				if (go.transform.parent == null && !go._keep) Object.Destroy(go);
			}
		}

		/// <summary>There is no browser here: the address is logged.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	/// <summary>Kept in memory.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			return _ints.ContainsKey(key) ? _ints[key] : defaultValue;
		}

		public static void SetInt(string key, int value) { _ints[key] = value; }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUILayout
	{
		/// <summary>Adds the text to the labels drawn this frame.</summary>
		public static void Label(string text, GUIStyle style) { Engine._labels.Add(text); }
	}

	/// <summary>Editor drawing: draws nothing.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>Makes the request, a GET or a url-encoded POST of the form, before the constructor returns.</summary>
	public class WWW
	{
		static readonly HttpClient _client = new HttpClient();
		readonly byte[] _bytes = new byte[0];

		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return Encoding.UTF8.GetString(_bytes); } }
		public Texture texture { get { return new Texture { _bytes = _bytes }; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null) request.Content = new FormUrlEncodedContent(form._fields);
				HttpResponseMessage response = _client.Send(request);
				_bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}
}
