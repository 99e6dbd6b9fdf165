// Stand-in for the Unity engine (this machine has none): objects, components and their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public string name { get; set; }
		internal bool _destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here, because the cast throws for anything else;
			// Unity's Instantiate also clones a component together with its object.
			return Engine.Instantiate((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Engine._to_destroy.Add(Tuple.Create(obj, Engine._time));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go._keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool _active = true, _keep;
		internal readonly List<Component> _components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Engine._objects.Add(this);
			Engine.Attach(this, new Transform());
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get { return _active && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Sends OnEnable/OnDisable to each component whose activeInHierarchy changes.</summary>
		public void SetActive(bool value)
		{
			List<GameObject> changed = Tree().FindAll(go => go.activeInHierarchy);
			_active = value;
			if (value) changed = Tree().FindAll(go => go.activeInHierarchy);
			foreach (GameObject go in changed)
			{
				foreach (Component c in go._components.ToArray()) Engine.Wake(c, value);
			}
		}

		/// <summary>This object and its descendants, parents first.</summary>
		internal List<GameObject> Tree()
		{
			List<GameObject> list = new List<GameObject> { this };
			for (int i = 0; i < list.Count; i++)
			{
				foreach (Transform child in list[i].transform._children) list.Add(child.gameObject);
			}
			return list;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			return _components.Find(c => type.IsInstanceOfType(c) && !c._destroyed);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r._type) == null) AddComponent(r._type);
			}
			Component c = (Component)Activator.CreateInstance(type);
			Engine.Attach(this, c);
			Engine.Wake(c, true);
			return c;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(Tree(), methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			return Engine._objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Component : Object
	{
		internal GameObject _game_object;
		internal bool _on, _awoken, _started;

		public GameObject gameObject { get { return _game_object; } }
		public Transform transform { get { return _game_object.transform; } }
		public string tag { get { return _game_object.tag; } }
		public T GetComponent<T>() where T : Component { return _game_object.GetComponent<T>(); }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field here, so setting it sends no OnEnable or OnDisable, unlike Unity's
		/// enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { _owner = this, _routine = routine };
			Engine._coroutines.Add(co);
			co.Step();
			return co;
		}

		/// <summary>Starts the coroutine method of that name (any access); only such a start can be stopped by name.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			Coroutine co = StartCoroutine((IEnumerator)Engine.Method(this, methodName).Invoke(this, null));
			co._name = methodName;
			return co;
		}

		/// <summary>Stops this behaviour's coroutines that StartCoroutine(methodName) started.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine._coroutines)
			{
				if (co._owner == this && co._name == methodName) co._done = true;
			}
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}

		public void Invoke(string methodName, float time)
		{
			Engine._invokes.Add(Tuple.Create(this, methodName, Time.time + time));
		}
	}

	public class Transform : Component
	{
		internal Vector3 _position;
		Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		/// <summary>
		/// localScale and rotation are plain fields here: setting them moves nothing, and unlike in
		/// Unity they are not passed on to children.
		/// </summary>
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		/// <summary>World position; children move with it.</summary>
		public Vector3 position
		{
			get { return _position; }
			set
			{
				Vector3 delta = value - _position;
				foreach (GameObject go in gameObject.Tree()) go.transform._position += delta;
			}
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null) _parent._children.Remove(this);
				_parent = value;
				if (value != null) value._children.Add(this);
			}
		}

		public void Translate(Vector3 translation) { position += translation; }
		public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }

		public Transform FindChild(string name)
		{
			// Only direct children are matched, by exact name; Unity's FindChild also accepts a
			// slash-separated path.
			return _children.Find(t => t.gameObject.name == name);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal string _name;
		internal bool _done, _fixed;
		internal int _frame, _step;
		internal float _resume_at;

		/// <summary>Runs the iterator to its next yield and records what it waits for.</summary>
		internal void Step()
		{
			_frame = Engine._frame;
			_step = Engine._steps;
			try
			{
				_done = _done || !_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				_done = true;
			}
			if (_done) return;
			WaitForSeconds wait = _routine.Current as WaitForSeconds;
			_resume_at = wait == null ? 0 : Time.time + wait._seconds;
			_fixed = _routine.Current is WaitForFixedUpdate;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type _type;
		public RequireComponent(Type type) { _type = type; }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
