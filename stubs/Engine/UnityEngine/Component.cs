// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour (coroutines, Invoke) and
// Transform (parent, children, local position and scale).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (!awoken || !gameObject.activeInHierarchy || gameObject.InPrefab) return;
				EngineHost.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
			return Coroutines.Start(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
		public void StopAllCoroutines() { Coroutines.Stop(this, null); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Coroutines.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName) { Coroutines.RemoveInvoke(this, methodName); }

	}

	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		/// <summary>
		/// This gets and sets the local rotation, while Unity's rotation is the world rotation,
		/// which includes the parents' rotations.
		/// </summary>
		public Quaternion rotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

		public Vector3 position
		{
			// World position here is the parents' positions added to the local one, while Unity
			// also applies the parents' rotation and scale.
			get { return parentTransform == null ? m_LocalPosition : parentTransform.position + m_LocalPosition; }
			set { m_LocalPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// As in Unity, setting the parent keeps the world position.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform == value) return;
				Vector3 world = position;
				EngineHost.ChangeActivation(gameObject, () => SetParentSilently(value));
				position = world;
			}
		}

		internal void SetParentSilently(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public void SetAsLastSibling()
		{
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Add(this);
		}

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// Only direct children are matched, by exact name, while Unity's Transform.Find also takes
		/// a slash-separated path into deeper children.
		/// </summary>
		public Transform Find(string childName)
		{
			foreach (Transform child in children)
				if (child.name == childName) return child;
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
