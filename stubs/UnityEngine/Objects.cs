// Plain stand-in for the Unity engine: the scene's objects, components and hierarchy, with only
// the members the scripts use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>A component leaves its object; a GameObject leaves its parent and the scene.</summary>
		public static void Destroy(Object obj)
		{
			// Removal happens at once here, unlike Unity, where Destroy takes effect only after
			// the current Update loop.
			if (obj is Component component) {
				component.gameObject.components.Remove (component);
			} else if (obj is GameObject gameObject) {
				gameObject.transform.parent = null;
				Engine.roots.Remove (gameObject.transform);
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.Objects ().Where (obj => obj.activeInHierarchy).SelectMany (obj => obj.components).OfType<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.roots.Add (transform);
		}

		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// The new component gets no Awake or OnEnable call here, unlike Unity; its Start waits
			// for the next frame.
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T>()
		{
			return transform.GetComponentInChildren<T> ();
		}

		/// <summary>Active objects only, by name.</summary>
		public static GameObject Find(string name)
		{
			return Engine.Objects ().FirstOrDefault (obj => obj.name == name && obj.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInParent<T>()
		{
			T found = GetComponent<T> ();
			return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T> ();
		}

		public T GetComponentInChildren<T>()
		{
			// Children on inactive objects are searched here too, unlike Unity's
			// GetComponentInChildren, which skips them by default.
			return new[] { GetComponent<T> () }.Concat (transform.children.Select (child => child.GetComponentInChildren<T> ())).FirstOrDefault (found => found != null);
		}
	}

	/// <summary>Enumerates a copy of its children, so Destroy or re-parenting inside a foreach is safe.</summary>
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform> ();
		private Transform parentTransform;
		private Vector3 angles;

		/// <summary>
		/// A plain field here, so moving a parent does not move its children, unlike Unity.
		/// </summary>
		public Vector3 position;

		/// <summary>Setting it moves the object in the hierarchy; null makes it a root of the scene.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				(parentTransform == null ? Engine.roots : parentTransform.children).Remove (this);
				parentTransform = value;
				(value == null ? Engine.roots : value.children).Add (this);
			}
		}

		public int childCount { get { return children.Count; } }

		/// <summary>Each angle is kept in [0, 360).</summary>
		public Vector3 localEulerAngles {
			get { return angles; }
			set { angles = new Vector3 (Wrap (value.x), Wrap (value.y), Wrap (value.z)); }
		}

		public Transform GetChild(int index)
		{
			return children [index];
		}

		public void Rotate(float x, float y, float z)
		{
			localEulerAngles = new Vector3 (angles.x + x, angles.y + y, angles.z + z);
		}

		/// <summary>Turns so that forward, +z, points at the target's position.</summary>
		public void LookAt(Transform target)
		{
			Vector3 to = target.position - position;
			float pitch = -System.MathF.Atan2 (to.y, System.MathF.Sqrt (to.x * to.x + to.z * to.z));
			localEulerAngles = new Vector3 (pitch * 180 / System.MathF.PI, System.MathF.Atan2 (to.x, to.z) * 180 / System.MathF.PI, 0);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList ().GetEnumerator ();
		}

		private static float Wrap(float angle)
		{
			return (angle % 360 + 360) % 360;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume (routine);
		}
	}

	public class Collider : Component
	{
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
