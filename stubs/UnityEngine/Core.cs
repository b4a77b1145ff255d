// Stand-in for the rest of the Unity engine that the scripts call: vectors, Mathf, Random, Screen, Camera,
// Debug, Input (set by the host each frame), Application, PlayerPrefs, sprites, UI Text and Image, Analytics
// and the EventSystem. There is no renderer: what would be drawn or sent is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
			var distance = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
			if (distance <= maxDistanceDelta || distance == 0) return target;
			var f = maxDistanceDelta / distance;
			return new Vector3(current.x + dx * f, current.y + dy * f, current.z + dz * f);
		}

		// As in Unity, equal within a tiny distance.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z) < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// The upper bound is excluded.
		/// </summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft }

	/// <summary>
	/// A portrait phone screen.
	/// </summary>
	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static ScreenOrientation orientation { get; set; }
	}

	/// <summary>
	/// Without a renderer, screen and world points are the same.
	/// </summary>
	public class Camera : Component
	{
		public static Camera main { get; } = new Camera();
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>
	/// The left mouse button (0) and the pointer, set by the host for each frame; a press and a release last one
	/// frame.
	/// </summary>
	public static class Input
	{
		public static bool buttonDown, buttonHeld, buttonUp;
		public static Vector3 mousePosition { get; set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
		public static bool GetMouseButton(int button) { return button == 0 && buttonHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		/// <summary>
		/// No renderer: writes a blank 1x1 PNG placeholder.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
			File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
			Debug.Log("CaptureScreenshot " + filename);
		}
	}

	/// <summary>
	/// Kept in the file that PLAYERPREFS_FILE names (PlayerPrefs.txt in the working folder when unset), a key and
	/// its value a line, so that what is saved outlasts a run.
	/// </summary>
	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, string> prefs;

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; } }

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					prefs = File.Exists(loadedFrom) ? File.ReadAllLines(loadedFrom).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue; }
		public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
			File.WriteAllLines(loadedFrom, prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName) { Debug.Log("Analytics " + customEventName); }
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// There is no UI to hit: a press is never over a UI object.
	/// </summary>
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }
		void Awake() { current = this; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}

namespace AOT
{
	public class MonoPInvokeCallbackAttribute : System.Attribute { }
}
