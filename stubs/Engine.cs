// Engine stand-in (not Unity): objects, components, behaviours and transforms of the one loaded scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		static GameObject Holder(Object o) => o as GameObject ?? ((Component)o).gameObject;

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = Holder(original);
			GameObject clone = source.Clone(null);
			return (T)(original is Component c ? clone.components[source.components.IndexOf(c)] : (Object)clone);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T clone = Instantiate(original);
			Holder(clone).transform.position = position;
			Holder(clone).transform.rotation = rotation;
			return clone;
		}

		/// <summary>
		/// With no delay, this stub destroys a GameObject and its children, or removes a component,
		/// at once. Unity waits until the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (t > 0) Host.destroys.Add((obj, Time.time + t));
			else if (obj is GameObject g) g.DestroyNow();
			else if (obj is Component c && obj) { c.destroyed = true; c.gameObject.components.Remove(c); }
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		/// <summary>
		/// Only sets the flag. Unity also calls OnEnable or OnDisable, which this stub never calls.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Unity calls Awake as soon as the component is added, but this stub calls nothing here.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

		/// <summary>Calls the named method on every MonoBehaviour of this object, with the value when it takes one.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no behaviour defines is skipped silently. Unity's default options log
			// an error when a message has no receiver.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				Host.Call(b, methodName, value);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject clone = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			clone.transform.parent = parent;
			foreach (Component c in components.Skip(1))
			{
				Component copy = c.Copy();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			foreach (Transform child in transform) child.gameObject.Clone(clone.transform);
			return clone;
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			destroyed = true;
			foreach (Transform child in transform) child.gameObject.DestroyNow();
			foreach (Component c in components) c.destroyed = true;
			transform.parent = null;
			Host.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		/// <summary>This object's components and those of its active children, depth first.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			void Walk(Transform t)
			{
				if (!t.gameObject.activeInHierarchy) return;
				found.AddRange(t.gameObject.components.OfType<T>());
				foreach (Transform child in t) Walk(child);
			}
			Walk(transform);
			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time, repeatRate = repeatRate });

		/// <summary>Runs the routine to its first yield now; the host resumes it after Update once it is due.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}

		public static void print(object message) => System.Console.WriteLine(message);

		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float due;
		internal int frame;
		internal bool done;

		internal void Step()
		{
			done = !routine.MoveNext();
			due = routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
			frame = Host.frameCount;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Position and rotation are kept in world space; a parent does not carry its children along.</summary>
	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Quaternion localRotation
		{
			get => parent == null ? rotation : Quaternion.Inverse(parent.rotation) * rotation;
			set => rotation = parent == null ? value : parent.rotation * value;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public int childCount => children.Count;

		public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}
}
