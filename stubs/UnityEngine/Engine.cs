// Stand-in for the Unity player loop. Not Unity's API: the host and the tests use it to load the scene,
// run frames on engine time, tap, drag and quit. Messages (Awake, OnEnable, Start, Update, OnMouseDown/Up,
// OnDestroy, OnApplicationQuit) go out when Unity would send them; exceptions are logged and counted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static int created;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Stopwatch clock = new Stopwatch();

		public static double time;
		public static int frame;
		public static float deltaTime = 1f / 30f;
		/// <summary>Frames keep pace with the wall clock (the host) or run at once (the tests).</summary>
		public static bool RealTime;
		public static string DataDir;
		public static int Errors;
		public static readonly List<string> Logged = new List<string>();
		public static Action<string> Output = Console.WriteLine;

		/// <summary>A clean start: no objects, engine time 0, settings as on a new desktop player, the
		/// PlayerPrefs of dataDir, and every plugin stand-in back to its first state.</summary>
		public static void Reset(string dataDir)
		{
			objects.Clear(); routines.Clear(); toStart.Clear(); destroyQueue.Clear(); Logged.Clear();
			time = 0; frame = 0; Errors = 0;
			DataDir = dataDir;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Input.mousePosition = Vector3.zero;
			Input.down = Input.held = Input.up = false;
			PlayerPrefs.data = null;
			Plugins.Reset();
			clock.Restart();
		}

		internal static void Print(string line)
		{
			Logged.Add(line);
			Output?.Invoke(line);
		}

		/// <summary>Makes the scene's root objects live: Awake and OnEnable on all, Start before the first Update.</summary>
		public static void Load(params GameObject[] roots)
		{
			foreach (GameObject r in roots) { MakeLive(r); }
			foreach (GameObject r in roots) { Wake(r); }
		}

		static void MakeLive(GameObject go)
		{
			go.live = true;
			objects.Add(go);
			foreach (Transform c in go.transform.children) { MakeLive(c.gameObject); }
		}

		/// <summary>Awake and OnEnable for behaviours that never woke; on an activation, OnEnable for the others.</summary>
		internal static void Wake(GameObject go, bool activation = false)
		{
			if (!go || !go.activeInHierarchy) { return; }
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && go.activeInHierarchy)
				{
					if (mb.awoken) { if (activation) { Call(mb, "OnEnable", null, false, out _); } continue; }
					mb.awoken = true;
					Call(mb, "Awake", null, false, out _);
					Call(mb, "OnEnable", null, false, out _);
					toStart.Add(mb);
				}
			}
			foreach (Transform c in go.transform.children.ToArray()) { Wake(c.gameObject, activation); }
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) { if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) { yield return mb; } }
		}

		/// <summary>Calls the method of that name, of any access, on one behaviour; a method that returns
		/// IEnumerator is started as a coroutine. False when the behaviour has no such method.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg, bool hasArg, out object result)
		{
			result = null;
			Type t = mb.GetType();
			if (!methods.TryGetValue((t, name), out MethodInfo[] found))
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).ToArray();
				methods[(t, name)] = found;
			}
			MethodInfo method = found.FirstOrDefault(m => m.GetParameters().Length == (hasArg ? 1 : 0)) ?? found.FirstOrDefault();
			if (method == null) { return false; }
			try
			{
				object[] args = method.GetParameters().Length == 1 ? new[] { arg } : null;
				result = method.Invoke(mb, args);
				if (result is IEnumerator e) { result = StartRoutine(mb, e, name); }
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException); }
			catch (Exception ex) { LogException(ex); }
			return true;
		}

		static void LogException(Exception ex)
		{
			Errors++;
			Print("Error: " + ex.GetType().Name + ": " + ex.Message + " " + ex.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
		}

		internal static void LogError(string message)
		{
			Errors++;
			Print("Error: " + message);
		}

		/// <summary>SendMessage: every behaviour of a live, active object; with no receiver an error when one is required.</summary>
		internal static void Send(GameObject go, string name, object arg, bool hasArg, bool require)
		{
			bool received = false;
			if (go && go.live && go.activeInHierarchy)
			{
				foreach (MonoBehaviour mb in Behaviours(go)) { received |= Call(mb, name, arg, hasArg, out _); }
			}
			if (!received && require) { LogError("SendMessage " + name + " has no receiver!"); }
		}

		/// <summary>Sends a message to every behaviour of one live object (OnMouseDown, OnApplicationQuit).</summary>
		public static void Broadcast(GameObject go, string name)
		{
			if (!go) { return; }
			foreach (MonoBehaviour mb in Behaviours(go)) { Call(mb, name, null, false, out _); }
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			if (!owner || !owner.gameObject.activeInHierarchy)
			{
				LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return c;
			}
			routines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; }
			if (c.done) { return; }
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception ex) { c.done = true; LogException(ex); return; }
			c.wait = c.routine.Current;
			c.frame = frame;
			if (c.wait is WaitForSeconds w) { c.until = time + w.seconds - 1e-6; }
		}

		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForSeconds _: return time >= c.until;
				case WWW www: return www.isDone;
				case WaitForEndOfFrame _: return false;
				case Coroutine inner: return inner.done;
				default: return c.frame < frame;
			}
		}

		/// <summary>One frame: Start where due, Update, coroutines, end-of-frame coroutines, then destroys.</summary>
		public static void Frame()
		{
			if (RealTime)
			{
				int ahead = (int)((frame + 1) * deltaTime * 1000 - clock.ElapsedMilliseconds);
				if (ahead > 0) { System.Threading.Thread.Sleep(ahead); }
			}
			frame++;
			time += deltaTime;
			foreach (MonoBehaviour mb in toStart.ToArray())
			{
				if (mb.destroyed) { toStart.Remove(mb); }
				else if (mb.gameObject.activeInHierarchy) { toStart.Remove(mb); Call(mb, "Start", null, false, out _); }
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) { continue; }
				foreach (MonoBehaviour mb in Behaviours(go)) { if (!toStart.Contains(mb)) { Call(mb, "Update", null, false, out _); } }
			}
			foreach (Coroutine c in routines.ToArray()) { if (!c.done && c.frame < frame && Ready(c)) { Resume(c); } }
			foreach (Coroutine c in routines.ToArray()) { if (!c.done && c.wait is WaitForEndOfFrame) { Resume(c); } }
			routines.RemoveAll(c => c.done);
			FlushDestroys();
		}

		public static void Run(double seconds)
		{
			double end = time + seconds - 1e-6;
			while (time < end) { Frame(); }
		}

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue)
				{
					if (!o) { continue; }
					if (o is GameObject go)
					{
						CallOnDestroy(go);
						MarkDestroyed(go);
						go.transform.parent = null;
					}
					else if (o is Component c)
					{
						if (c is MonoBehaviour mb && mb.awoken) { Call(mb, "OnDestroy", null, false, out _); }
						c.destroyed = true;
						c.gameObject.components.Remove(c);
					}
				}
			}
		}

		static void CallOnDestroy(GameObject go)
		{
			foreach (MonoBehaviour mb in Behaviours(go)) { Call(mb, "OnDestroy", null, false, out _); }
			foreach (Transform c in go.transform.children.ToArray()) { CallOnDestroy(c.gameObject); }
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) { c.destroyed = true; }
			foreach (Transform c in go.transform.children) { MarkDestroyed(c.gameObject); }
		}

		/// <summary>Instantiate: clones a GameObject with its children and components; fields that point into
		/// the original's hierarchy point into the clone's. The clone, "Name(Clone)", is live and wakes.</summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> copies = new List<Component>();
			GameObject root = CloneTree(original, null, map, copies);
			root.name = original.name + "(Clone)";
			foreach (Component c in copies)
			{
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(c);
						if (v is Object o && map.TryGetValue(o, out Object n)) { f.SetValue(c, n); }
						else if (v is Object[] arr)
						{
							Array copy = (Array)arr.Clone();
							for (int i = 0; i < arr.Length; i++) { if (arr[i] is not null && map.TryGetValue(arr[i], out Object m)) { copy.SetValue(m, i); } }
							f.SetValue(c, copy);
						}
					}
				}
			}
			MakeLive(root);
			Wake(root);
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
		{
			GameObject go = new GameObject(src.name) { self = src.self };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.eulerAngles = src.transform.eulerAngles;
			go.transform.up = parent;
			parent?.children.Add(go.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform) { continue; }
				Component copy = (Component)c.Copy();
				copy.gameObject = go;
				if (copy is MonoBehaviour mb) { mb.awoken = false; }
				go.components.Add(copy);
				map[c] = copy;
				copies.Add(copy);
			}
			foreach (Transform child in src.transform.children) { CloneTree(child.gameObject, go.transform, map, copies); }
			return go;
		}

		/// <summary>A tap: OnMouseDown, a frame, OnMouseUp, a frame. Only a live, active object with an
		/// enabled Collider2D can be tapped.</summary>
		public static bool Tap(GameObject go)
		{
			if (!CanTap(go)) { return false; }
			Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
			Input.down = Input.held = true;
			Broadcast(go, "OnMouseDown");
			Frame();
			Input.down = Input.held = false;
			Input.up = true;
			Broadcast(go, "OnMouseUp");
			Frame();
			Input.up = false;
			return true;
		}

		public static bool CanTap(GameObject go) => go && go.live && go.activeInHierarchy && go.collider2D != null && go.collider2D.enabled;

		/// <summary>Presses at a world point (the collider there gets OnMouseDown), moves dx units in x over
		/// several frames and lets go (OnMouseUp to the same object).</summary>
		public static void Drag(Vector3 start, float dx, int steps = 10)
		{
			Collider2D hit = Physics2D.OverlapPoint(start);
			GameObject target = hit ? hit.gameObject : null;
			Input.mousePosition = Camera.main.WorldToScreenPoint(start);
			Input.down = Input.held = true;
			Broadcast(target, "OnMouseDown");
			Frame();
			Input.down = false;
			for (int i = 1; i <= steps; i++)
			{
				Input.mousePosition = Camera.main.WorldToScreenPoint(start + new Vector3(dx * i / steps, 0, 0));
				Frame();
			}
			Input.held = false;
			Input.up = true;
			Broadcast(target, "OnMouseUp");
			Frame();
			Input.up = false;
		}

		/// <summary>Quit: OnApplicationQuit on every live behaviour, then the PlayerPrefs are written.</summary>
		public static void Quit()
		{
			foreach (GameObject go in objects.ToArray()) { Broadcast(go, "OnApplicationQuit"); }
			PlayerPrefs.Save();
		}

		public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null);
	}
}
