/*
 * Stand-in for the Unity engine, not the engine: objects, components and their life cycle, written
 * from the game's calls and Unity's public documentation. Awake runs when a component is added to an
 * active object or its object becomes active; Start and Update are run by Host's frame loop.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Copies the object with its components and children; references inside the copied hierarchy
		/// point at the copies. An active copy wakes at once, as Unity wakes a clone.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = original.Clone(map);
			copy.name = original.name + "(Clone)";
			// Every instance field is copied, private unserialized ones included. Unity's
			// Instantiate copies only serialized fields.
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					((Component)pair.Value).CopyFields(c, map);
			copy.SetActive(original.activeSelf);
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Add(transform);
			Host.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Add(new T());
		}

		Component Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy)
				c.Wake();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T found)
					return found;
			return default(T);
		}

		public void SetActive(bool value)
		{
			// No OnEnable or OnDisable message is sent here, unlike Unity.
			activeSelf = value;
			if (activeInHierarchy)
				Wake();
		}

		void Wake()
		{
			foreach (var c in components.ToArray())
				c.Wake();
			foreach (var child in transform.children.ToArray())
				if (child.gameObject.activeSelf)
					child.gameObject.Wake();
		}

		internal GameObject Clone(Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name) { activeSelf = false };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (var c in components)
				if (c != transform)
					map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()));
			foreach (var child in transform.children)
			{
				GameObject childCopy = child.gameObject.Clone(map);
				childCopy.transform.SetParent(copy.transform);
				childCopy.activeSelf = child.gameObject.activeSelf;
			}
			return copy;
		}
	}

	public class Component : Object
	{
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal bool awoken, started;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>This object first, then its children, depth first.</summary>
		public T GetComponentInChildren<T>()
		{
			// Inactive children and disabled components are searched too. Unity's default
			// GetComponentInChildren skips inactive objects.
			T found = GetComponent<T>();
			foreach (var child in transform.children)
				if (found == null)
					found = child.GetComponentInChildren<T>();
			return found;
		}

		internal void Wake()
		{
			if (awoken)
				return;
			awoken = true;
			Send("Awake");
		}

		/// <summary>Calls a message method such as Awake, Start or Update, private ones included.</summary>
		internal void Send(string message)
		{
			var key = (GetType(), message);
			if (!messages.TryGetValue(key, out MethodInfo method))
				messages[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal void CopyFields(Component original, Dictionary<Object, Object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(original);
					f.SetValue(this, value is Object o && map.TryGetValue(o, out Object copy) ? copy : value);
				}
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it sends no OnEnable or OnDisable, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		/// <summary>Setting it keeps the world position and rotation, as in Unity.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParent(Transform value)
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			return Quaternion.Inverse(rotation) * (position - this.position);
		}
	}
}
