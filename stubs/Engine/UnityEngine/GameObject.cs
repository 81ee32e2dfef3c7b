// Stand-in for the Unity engine's GameObject: components, activation with the lifecycle calls,
// RequireComponent, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		bool active;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool active)
		{
			this.name = name;
			this.active = active;
			components.Add(new Transform { gameObject = this });
			EngineHost.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool InPrefab
		{
			get { return isPrefab || (transform.parent != null && transform.parent.gameObject.InPrefab); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			EngineHost.ChangeActivation(this, () => active = value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = AttachSilently(type);
			EngineHost.Activate(this);
			return c;
		}

		// Adds the component and the ones it requires, with no lifecycle call.
		internal Component AttachSilently(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AttachSilently(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		/// <summary>
		/// When no component has the method, this stub does nothing, while Unity's SendMessage
		/// requires a receiver by default and logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = EngineHost.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value }); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
				if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}
	}
}
