// Stand-in for the Unity engine (this machine has none): the host's driver, not an engine type.
// It keeps the world, plays frames in the engine's order and lets a host set input and the screen.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<Component> _components = new List<Component>();
		internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		internal static readonly List<Tuple<MonoBehaviour, string, float>> _invokes = new List<Tuple<MonoBehaviour, string, float>>();
		internal static readonly List<Tuple<Object, double>> _to_destroy = new List<Tuple<Object, double>>();
		internal static readonly List<string> _labels = new List<string>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> _methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		internal static double _time, _fixed_time;
		internal static float _delta;
		internal static bool _in_fixed;
		internal static int _frame, _steps;

		/// <summary>The labels that OnGUI drew in the last frame.</summary>
		public static IList<string> Labels { get { return _labels.AsReadOnly(); } }

		/// <summary>An empty world at time 0, input released, prefs cleared.</summary>
		public static void Reset()
		{
			_objects.Clear();
			_components.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_to_destroy.Clear();
			_labels.Clear();
			_time = _fixed_time = _delta = 0;
			_frame = _steps = 0;
			Physics2D._ignored.Clear();
			Physics2D._contacts.Clear();
			PlayerPrefs._ints.Clear();
			Input._held = Input._down = Input._up = false;
			Input._touches = new Touch[0];
			SetScreen(800, 480);
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>Holds or releases the mouse button at a screen point.</summary>
		public static void SetMouse(bool held, Vector3 position)
		{
			Input.mousePosition = position;
			Input._down |= held && !Input._held;
			Input._up |= !held && Input._held;
			Input._held = held;
		}

		/// <summary>The touches of the next frame.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input._touches = touches;
		}

		public static void Frame(float deltaTime)
		{
			_frame++;
			_time += deltaTime;
			_delta = deltaTime;
			for (int i = 0; i < _components.Count; i++)
			{
				Component c = _components[i];
				if (!c._started && Enabled(c))
				{
					c._started = true;
					Call(c, "Start");
				}
			}
			for (_fixed_time += deltaTime; _fixed_time >= Time.fixedDeltaTime - 1e-6; _fixed_time -= Time.fixedDeltaTime)
			{
				_in_fixed = true;
				Run("FixedUpdate");
				Physics2D.Step();
				_steps++;
				Resume(co => co._fixed && co._step < _steps);
				_in_fixed = false;
			}
			Camera cam = Camera.main;
			if (Input._down && cam != null)
			{
				Vector2 point = cam.ScreenToWorldPoint(Input.mousePosition);
				Collider2D hit = Active<Collider2D>().Find(col => col.OverlapPoint(point));
				if (hit != null) Send(hit.gameObject, "OnMouseDown", null);
			}
			Run("Update");
			foreach (Tuple<MonoBehaviour, string, float> invoke in _invokes.ToArray())
			{
				if (invoke.Item3 > Time.time) continue;
				_invokes.Remove(invoke);
				if (!invoke.Item1._destroyed) Call(invoke.Item1, invoke.Item2);
			}
			Resume(co => !co._fixed && co._frame < _frame && Time.time >= co._resume_at);
			Run("LateUpdate");
			foreach (Renderer r in Active<Renderer>())
			{
				bool visible = r.enabled && cam != null && cam.Sees(r.transform.position);
				if (visible == r._visible) continue;
				r._visible = visible;
				Send(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
			}
			_labels.Clear();
			Run("OnGUI");
			Destroys();
			Input._down = Input._up = false;
			Input._touches = new Touch[0];
		}

		static bool Enabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return c._on && (b == null || b.enabled);
		}

		static void Run(string message)
		{
			for (int i = 0; i < _components.Count; i++)
			{
				if (_components[i]._started && Enabled(_components[i])) Call(_components[i], message);
			}
		}

		static void Resume(Predicate<Coroutine> due)
		{
			for (int i = 0; i < _coroutines.Count; i++)
			{
				if (!_coroutines[i]._done && due(_coroutines[i])) _coroutines[i].Step();
			}
			_coroutines.RemoveAll(co => co._done);
		}

		internal static List<T> Active<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in _components)
			{
				if (c is T && Enabled(c)) list.Add((T)c);
			}
			return list;
		}

		internal static void Attach(GameObject go, Component c)
		{
			c._game_object = go;
			go._components.Add(c);
			_components.Add(c);
		}

		/// <summary>Sends Awake (once) and OnEnable, or OnDisable, as the component's object turns on or off.</summary>
		internal static void Wake(Component c, bool on)
		{
			if (c._on == on || c._destroyed || (on && !c.gameObject.activeInHierarchy)) return;
			c._on = on;
			if (!on)
			{
				Call(c, "OnDisable");
				StopCoroutines(c);
				return;
			}
			if (!c._awoken)
			{
				c._awoken = true;
				Call(c, "Awake");
			}
			if (Enabled(c)) Call(c, "OnEnable");
		}

		internal static void StopCoroutines(Component owner)
		{
			foreach (Coroutine co in _coroutines)
			{
				if (co._owner == owner) co._done = true;
			}
		}

		/// <summary>The component's method of that name (any access, zero or one parameter), or null.</summary>
		internal static MethodInfo Method(Component c, string name)
		{
			Tuple<Type, string> key = Tuple.Create(c.GetType(), name);
			MethodInfo method;
			if (!_methods.TryGetValue(key, out method))
			{
				for (Type t = c.GetType(); t != null && method == null; t = t.BaseType)
				{
					method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						m => m.Name == name && m.GetParameters().Length <= 1);
				}
				_methods[key] = method;
			}
			return method;
		}

		/// <summary>Calls the method of that name (any access, zero or one parameter) if the component has one.</summary>
		internal static bool Call(Component c, string name, object value = null)
		{
			MethodInfo method = Method(c, name);
			if (method == null) return false;
			try
			{
				method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		/// <summary>Sends to each MonoBehaviour of the objects active in the hierarchy; false when none has the method.</summary>
		internal static bool Send(List<GameObject> objects, string name, object value)
		{
			bool received = false;
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go._components.ToArray())
				{
					if (c is MonoBehaviour && !c._destroyed) received |= Call(c, name, value);
				}
			}
			return received;
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			return Send(new List<GameObject> { go }, name, value);
		}

		/// <summary>Copies the object with its components and children; references inside the copy point at the copies.</summary>
		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (GameObject go in copy.Tree())
			{
				foreach (Component c in go._components.ToArray()) Wake(c, true);
			}
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, _active = source._active };
			Transform from = source.transform, to = go.transform;
			to._position = from._position;
			to.localScale = from.localScale;
			to.rotation = from.rotation;
			to.parent = parent;
			map[source] = go;
			map[from] = to;
			foreach (Component c in source._components)
			{
				if (c is Transform) continue;
				Component added = (Component)Activator.CreateInstance(c.GetType());
				Attach(go, added);
				map[c] = added;
			}
			foreach (Transform child in from._children) Copy(child.gameObject, to, map);
			return go;
		}

		/// <summary>The engine's own components keep all their state; a script keeps its public fields, as the engine serializes them. Readonly fields stay as the new component made them, so no copy shares a collection with its original.</summary>
		static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (!f.IsPublic && t.Assembly != typeof(Engine).Assembly)) continue;
					object value = f.GetValue(source);
					System.Collections.IList list = value as System.Collections.IList;
					if (list != null && !(value is Array))
					{
						System.Collections.IList copied = (System.Collections.IList)Activator.CreateInstance(value.GetType());
						foreach (object item in list) copied.Add(Remap(item, map));
						value = copied;
					}
					f.SetValue(copy, Remap(value, map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			return value is Object && map.TryGetValue((Object)value, out mapped) ? mapped : value;
		}

		/// <summary>Ends the objects and components whose time has come, as the frame closes.</summary>
		static void Destroys()
		{
			foreach (Tuple<Object, double> item in _to_destroy.ToArray())
			{
				if (item.Item2 > _time) continue;
				_to_destroy.Remove(item);
				GameObject go = item.Item1 as GameObject;
				List<Component> ended = go == null ? new List<Component> { (Component)item.Item1 } : new List<Component>();
				if (go != null)
				{
					go.transform.parent = null;
					foreach (GameObject g in go.Tree())
					{
						ended.AddRange(g._components);
						g._destroyed = true;
						_objects.Remove(g);
					}
				}
				foreach (Component c in ended)
				{
					Wake(c, false);
					c._destroyed = true;
					if (go == null) c.gameObject._components.Remove(c);
					_components.Remove(c);
				}
			}
		}
	}
}
