// Stand-in for UnityEngine's object model (Unity 4): Object, GameObject, Component, MonoBehaviour and
// Transform, with the messages and coroutines that the game's scripts rely on. Engine.cs runs them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Object model classes whose messages, coroutines and destroys are run by Engine, with the
	/// hierarchy and the components held in plain lists.
	/// </summary>
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	public class Object
	{
		internal bool destroyed;
		public HideFlags hideFlags;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		/// <summary>
		/// Only a GameObject can be cloned here; any other Object throws InvalidCastException,
		/// whereas Unity clones any Object.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Clone((GameObject)original);

		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }

		internal Object Copy() => (Object)MemberwiseClone();

		public override string ToString() => name;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, live;
		internal readonly int order = ++Engine.created;

		public GameObject(string name) { this.name = name; transform = AddInternal<Transform>(); }

		public Transform transform { get; }
		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Renderer renderer => GetComponent<Renderer>();
		public Collider2D collider2D => GetComponent<Collider2D>();

		/// <summary>
		/// Deactivating sends no OnDisable here, unlike Unity; only an activation sends OnEnable.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			self = value;
			if (live && !was && activeInHierarchy) { Engine.Wake(this, true); }
		}

		internal T AddInternal<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = AddInternal<T>();
			if (live && activeInHierarchy) { Engine.Wake(this); }
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) { if (c is T t && !c.destroyed) { return t; } }
			return null;
		}

		public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false, true);
		public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true, true);

		/// <summary>The first live, active object of that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject o in Engine.objects) { if (o.name == name && o.activeInHierarchy) { return o; } }
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Renderer renderer => gameObject.renderer;
		public Collider2D collider2D => gameObject.collider2D;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
	}

	/// <summary>
	/// enabled is a plain field here: changing it sends no OnEnable or OnDisable, and a disabled
	/// behaviour still gets Update, unlike Unity.
	/// </summary>
	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName) => Engine.Call(this, methodName, null, false, out object r) && r is Coroutine c ? c : null;

		public Coroutine StartCoroutine(string methodName, object value) => Engine.Call(this, methodName, value, true, out object r) && r is Coroutine c ? c : null;

		/// <summary>Calls the method of that name after time seconds.</summary>
		public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Call(this, methodName, null, false, out _);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.routines) { if (c.owner == this && c.name == methodName) { c.done = true; } }
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		/// <summary>
		/// World position is the parent's position plus localPosition, ignoring the parent's
		/// rotation and scale, unlike Unity.
		/// </summary>
		public Vector3 position
		{
			get => up == null ? localPosition : up.position + localPosition;
			set => localPosition = up == null ? value : value - up.position;
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get => up;
			set
			{
				Vector3 p = position;
				up?.children.Remove(this);
				up = value;
				value?.children.Add(this);
				position = p;
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
