// Stand-in for the Unity engine's object model and player loop: scene objects with their
// components and children, behaviours and coroutines, run a frame at a time by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static readonly List<(Object target, float time)> pending = new List<(Object, float)>();
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }

		public static void Destroy(Object obj, float seconds = 0f) { if (obj != null) pending.Add((obj, Time.time + seconds)); }

		public static void DestroyImmediate(Object obj) { obj?.Remove(); }

		internal virtual void Remove() { destroyed = true; }

		internal static void DestroyDue()
		{
			foreach (var due in pending.Where(p => p.time <= Time.time).ToList())
			{
				pending.Remove(due);
				due.target.Remove();
			}
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied: any other Object fails the cast, whereas Unity also
			// clones components and assets.
			GameObject copy = ((GameObject)original).Copy(null);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static T[] FindObjectsOfType<T>()
		{
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public int layer;
		public string tag = "Untagged";
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { activeSelf = value; }

		/// <summary>
		/// The new behaviour gets Awake and Start only at the next frame, unlike Unity, which calls
		/// Awake at once on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		/// <summary>
		/// Matches the whole name only, unlike Unity, which also takes a path with slashes.
		/// </summary>
		public static GameObject Find(string name) { return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

		// Takes the object and its children out of the scene, as a prefab kept in Resources is.
		internal void Unlist()
		{
			scene.Remove(this);
			foreach (Transform child in transform) child.gameObject.Unlist();
		}

		internal override void Remove()
		{
			base.Remove();
			components.ForEach(c => c.destroyed = true);
			foreach (Transform child in transform.children.ToList()) child.gameObject.Remove();
			transform.parent?.children.Remove(transform);
			scene.Remove(this);
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name) { layer = layer, tag = tag, activeSelf = activeSelf };
			copy.transform.SetParent(parent, transform.localPosition);
			copy.transform.localRotation = transform.localRotation;
			// Components are copied field by field, their awoken and started flags included, so a
			// copy of a started behaviour gets no Awake or Start; references into the original's
			// hierarchy are not redirected to the copy as Unity does.
			foreach (Component component in components.Where(c => !(c is Transform))) copy.components.Add(component.Clone(copy));
			foreach (Transform child in transform) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			transform.Collect(found);
			return found.ToArray();
		}

		internal override void Remove()
		{
			base.Remove();
			gameObject.components.Remove(this);
		}

		internal Component Clone(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	// World position is the parent's world position plus the local one; rotation and scale are
	// not passed to children.
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = new Quaternion(0f, 0f, 0f, 1f);

		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { Vector3 world = position; SetParent(value, world); position = world; }
		}

		internal void SetParent(Transform value, Vector3 local)
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			localPosition = local;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }

		public void Translate(Vector3 translation) { localPosition += translation; }

		// By index, as the engine does: a child moved out during the loop steps the next one past.
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}

		internal void Collect<T>(List<T> found)
		{
			if (!gameObject.activeSelf) return;
			found.AddRange(gameObject.components.OfType<T>());
			foreach (Transform child in children) child.Collect(found);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) { Engine.Run(this, routine); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class WaitForFixedUpdate { }

	public class SerializeField : Attribute { }

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	// The player loop. Each frame: Awake then Start for behaviours not started yet, FixedUpdate,
	// the physics step, Update, coroutines that are due, LateUpdate, destroys that are due.
	public static class Engine
	{
		class Routine { public MonoBehaviour owner; public IEnumerator body; public float due; }

		static readonly List<Routine> routines = new List<Routine>();

		public static void Reset()
		{
			GameObject.scene.Clear();
			Object.pending.Clear();
			routines.Clear();
			Physics2D.touching.Clear();
			Resources.assets.Clear();
			Input.SetMouseButton(false);
			Time.frameCount = 0;
			Time.time = 0f;
		}

		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken))
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.awoken && !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			Send("FixedUpdate");
			Physics2D.Step();
			Send("Update");
			foreach (Routine routine in routines.ToList())
			{
				if (!routine.owner || !routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
				else if (routine.due <= Time.time) Resume(routine);
			}
			Send("LateUpdate");
			Object.DestroyDue();
			Input.EndFrame();
		}

		static List<MonoBehaviour> Behaviours() { return Object.FindObjectsOfType<MonoBehaviour>().ToList(); }

		static void Send(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
				if (behaviour && behaviour.gameObject.activeInHierarchy) Call(behaviour, message);
		}

		internal static void Send(GameObject target, string message, object argument)
		{
			foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList()) Call(behaviour, message, argument);
		}

		static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
		}

		// Runs at once up to the first yield; WaitForSeconds waits that long, anything else a frame.
		internal static void Run(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Resume(routine);
		}

		static void Resume(Routine routine)
		{
			// Any other yield, WaitForEndOfFrame included, is due half a step ahead, so it resumes
			// in the next frame's coroutine pass; Unity resumes WaitForEndOfFrame at the end of
			// the same frame.
			if (!routine.body.MoveNext()) routines.Remove(routine);
			else routine.due = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime / 2f);
		}
	}
}
