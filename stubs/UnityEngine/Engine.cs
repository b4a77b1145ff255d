// Stand-in for the Unity engine's player loop (not a Unity API): the host starts a scene and runs frames, and
// Engine calls the scripts as Unity would. Also Time and SceneManager, which the loop drives.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Creates the objects of the named scene, as its scene file would: set by the host.
		/// </summary>
		public static System.Action<string> BuildScene;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		internal static string sceneToLoad;
		static readonly List<Routine> routines = new List<Routine>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
		}

		/// <summary>
		/// Starts afresh with the named scene: no object of an earlier start is kept.
		/// </summary>
		public static void Start(string scene)
		{
			objects.ForEach(go => go.keep = false);
			destroyQueue.Clear();
			sceneToLoad = null;
			Time.frameCount = 0;
			LoadScene(scene);
		}

		static void LoadScene(string scene)
		{
			foreach (var go in objects.ToArray())
				if (!go.keep && go.transform.parent is null) Destroy(go);
			routines.RemoveAll(r => r.owner.destroyed);
			BuildScene(scene);
			foreach (var go in objects.ToArray()) Awake(go);
		}

		internal static void Awake(GameObject go)
		{
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
		}

		/// <summary>
		/// One frame: Start for behaviours not yet started, Update, coroutines, then the destroys and the scene
		/// load asked for during the frame.
		/// </summary>
		public static void Frame()
		{
			Time.frameCount++;
			var behaviours = Active().ToArray();
			foreach (var b in behaviours)
				if (!b.started && Live(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (var b in behaviours)
				if (b.started && Live(b)) Call(b, "Update");
			foreach (var r in routines.ToArray())
				if (Live(r.owner) && Time.time >= r.resumeAt) Step(r);
			Input.buttonDown = Input.buttonUp = false;

			destroyQueue.ForEach(Destroy);
			destroyQueue.Clear();
			routines.RemoveAll(r => r.owner.destroyed);
			if (sceneToLoad != null)
			{
				var scene = sceneToLoad;
				sceneToLoad = null;
				LoadScene(scene);
			}
		}

		/// <summary>
		/// Sends a message such as OnApplicationPause to every active behaviour.
		/// </summary>
		public static void Send(string message, object value)
		{
			foreach (var b in Active().ToArray()) Call(b, message, value);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			var routine = new Routine { owner = owner, steps = steps };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine r)
		{
			if (!r.steps.MoveNext()) routines.Remove(r);
			else r.resumeAt = Time.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
		}

		static IEnumerable<MonoBehaviour> Active()
		{
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>());
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

		static void Destroy(GameObject go)
		{
			if (go.destroyed) return;
			go.destroyed = go.transform.destroyed = true;
			go.components.ForEach(c => c.destroyed = true);
			foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
			go.transform.parent = null;
			objects.Remove(go);
		}

		static void Call(MonoBehaviour b, string method, params object[] args)
		{
			var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60; } }
		public static int frameCount { get; internal set; }
		public static float time { get { return frameCount * deltaTime; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// The scene is replaced at the end of the frame by the one the host builds under that name.
		/// </summary>
		public static void LoadSceneAsync(string sceneName) { Engine.sceneToLoad = sceneName; }
	}
}
