// Stand-in for UnityEngine's value types, settings and built-in components (Unity 4): vectors, Mathf,
// Random, Debug, Time, Screen, Application, Input, PlayerPrefs (a plain-text file), renderers, 2D
// colliders and physics queries, AudioSource (state only, no sound), Camera and the yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Value types, settings and built-in components with fixed values or state only, most of them
	/// reading Engine's settings and object list.
	/// </summary>
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 up => new Vector2(0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public Vector2 normalized => magnitude > 1e-5f ? new Vector2(x / magnitude, y / magnitude) : new Vector2(0, 0);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public static class Mathf
	{
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// This float range never returns max, whereas Unity's float Range includes both ends.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message?.ToString());
	}

	public static class Time
	{
		/// <summary>
		/// Always Engine's fixed step, never a measured frame time.
		/// </summary>
		public static float deltaTime => Engine.deltaTime;
	}

	public static class Screen
	{
		public static int width = 640, height = 1136;
		public static float dpi = 320;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "PC";
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Engine.DataDir, "Documents")).FullName;
		public static string temporaryCachePath => Directory.CreateDirectory(Path.Combine(Engine.DataDir, "Library", "Caches")).FullName;

		/// <summary>
		/// Only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

		/// <summary>Writes a blank 1x1 PNG at filename, relative to persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			// The image is blank and is written at once, unlike Unity, which saves the rendered
			// frame at the end of the frame.
			string path = Path.GetFullPath(Path.Combine(persistentDataPath, filename));
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, Texture2D.BlankPng);
			Debug.Log("CaptureScreenshot: " + path);
		}
	}

	public static class Input
	{
		internal static bool down, held, up;
		public static Vector3 mousePosition;
		/// <summary>
		/// No touches or axis input ever register here, and only button 0 reports presses; Unity
		/// reads the devices.
		/// </summary>
		public static int touchCount => 0;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static float GetAxisRaw(string axisName) => 0f;
	}

	/// <summary>Kept in PlayerPrefs.txt under persistentDataPath: read at the first call, written on Save and on quit.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> data;
		static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null) { return data; }
				data = new Dictionary<string, object>();
				if (File.Exists(file))
				{
					foreach (string[] f in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(f => f.Length == 3))
					{
						data[f[1]] = f[0] == "i" ? int.Parse(f[2]) : f[2];
					}
				}
				return data;
			}
		}

		public static Dictionary<string, object> All => Data;
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static int GetInt(string key) => Data.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static string GetString(string key) => Data.TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => Data[key] = value;
		public static void SetString(string key, string value) => Data[key] = value;

		public static void Save() => File.WriteAllLines(file, Data.Select(p => (p.Value is int ? "i" : "s") + "\t" + p.Key + "\t" + p.Value));
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Engine treats this like a plain yield and resumes on the next frame, not at Unity's next
	/// FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class Sprite : Object { public Sprite(string name) { this.name = name; } }
	public class Texture : Object { }
	public class Texture2D : Texture
	{
		internal static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
	}
	public class GUIStyle { }

	public class Renderer : Component { public bool enabled = true; }
	public class SpriteRenderer : Renderer { public Sprite sprite; }

	/// <summary>A box of size (scaled by the object's scale) centred on the object.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);

		internal bool Contains(float x, float y, out float top)
		{
			Vector3 p = transform.position;
			float w = Math.Abs(size.x * transform.localScale.x) / 2, h = Math.Abs(size.y * transform.localScale.y) / 2;
			top = p.y + h;
			return x >= p.x - w && x <= p.x + w && y >= p.y - h;
		}

		internal bool Live => this && gameObject.live && gameObject.activeInHierarchy && enabled;
	}
	public class BoxCollider2D : Collider2D { }

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider;
	}

	public static class Physics2D
	{
		/// <summary>The topmost (nearest the camera, then newest) enabled collider under the point.</summary>
		public static Collider2D OverlapPoint(Vector2 point) => Engine.objects.Select(o => o.collider2D)
			.Where(c => c != null && c.Live && c.Contains(point.x, point.y, out float top) && point.y <= top)
			.OrderBy(c => c.transform.position.z).ThenByDescending(c => c.gameObject.order).FirstOrDefault();

		/// <summary>A hit when an enabled collider lies on the ray (straight down or up, as the scripts cast it).</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
		{
			collider = Engine.objects.Select(o => o.collider2D).FirstOrDefault(c => c != null && c.Live &&
				c.Contains(origin.x, direction.y <= 0 ? origin.y : float.PositiveInfinity, out float top) && (direction.y <= 0 || top >= origin.y))
		};
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it clears when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	/// <summary>Orthographic: orthographicSize is half the view's height in world units.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5.68f;

		/// <summary>
		/// The first active object with a Camera, not Unity's camera tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		float scale => Screen.height / (2 * orthographicSize);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * scale + Screen.width / 2f, (p.y - c.y) * scale + Screen.height / 2f, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3((s.x - Screen.width / 2f) / scale + c.x, (s.y - Screen.height / 2f) / scale + c.y, s.z + c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
	}
}
