// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour): only what the game's scripts call. Unity is not on these machines; the host (the example)
// builds the scenes in code and drives the frames through Engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// Unity's null: a destroyed object compares equal to null and tests false.
		static bool IsNull(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>
		/// Copies a game object with a copy of each of its components and their field values.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var copy = new GameObject(source.name);
			copy.SetActive(source.activeSelf);
			copy.transform.position = position;
			foreach (var component in source.components)
				copy.components.Add(component.CopyTo(copy));
			Engine.Awake(copy);
			return copy;
		}

		/// <summary>
		/// Takes effect at the end of the frame, as in Unity.
		/// </summary>
		public static void DestroyObject(Object obj) { Engine.destroyQueue.Add((GameObject)obj); }

		public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).keep = true; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (var component in components)
				if (component is T found) return found;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		internal virtual Component CopyTo(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	/// <summary>
	/// Awake, Start, Update and the application messages are called by name, as Unity does.
	/// </summary>
	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

		internal override Component CopyTo(GameObject owner)
		{
			var copy = (MonoBehaviour)base.CopyTo(owner);
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : System.Attribute { }
}
