// Stand-in for the Unity player loop: the scene's objects, the lifecycle calls (Awake, OnEnable,
// Start, Update, OnDisable, OnDestroy, OnApplicationFocus, OnApplicationQuit), the end-of-frame
// destroys and prefabs (objects kept out of the scene). The Player drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool loading;

		public static bool QuitRequested { get; internal set; }

		/// <summary>Objects created until EndScene get their fields set first, then Awake, as a loaded scene does.</summary>
		public static void BeginScene() { loading = true; }

		public static void EndScene()
		{
			loading = false;
			foreach (GameObject go in SceneObjects().Where(o => o.transform.parent == null).ToList()) Activate(go);
		}

		/// <summary>Keeps the object out of the scene, as a prefab asset: no calls and no Find.</summary>
		public static GameObject MarkPrefab(GameObject go)
		{
			go.isPrefab = true;
			return go;
		}

		public static void Frame()
		{
			Time.Step();
			foreach (Behaviour b in LiveBehaviours())
			{
				if (b.started || !b.isActiveAndEnabled || b.destroyed) continue;
				b.started = true;
				Call(b, "Start");
			}
			// Only Update is sent each frame here; Unity also calls FixedUpdate and LateUpdate,
			// which this stub never sends.
			foreach (Behaviour b in LiveBehaviours())
				if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
			Coroutines.Tick();
			Coroutines.EndOfFrame();
			foreach (KeyValuePair<Object, float> entry in destroyQueue.Where(e => e.Value <= Time.time + Time.Epsilon).ToList())
			{
				destroyQueue.Remove(entry);
				if (entry.Key) DestroyNow(entry.Key);
			}
			Input.EndFrame();
		}

		public static void Broadcast(string methodName, params object[] args)
		{
			foreach (Behaviour b in LiveBehaviours()) Call(b, methodName, args);
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(o => !o.destroyed && !o.InPrefab).ToList();
		}

		static List<Behaviour> LiveBehaviours()
		{
			return SceneObjects().Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).Cast<Behaviour>().ToList();
		}

		static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			foreach (Transform child in root.transform.children) list.AddRange(Tree(child.gameObject));
			return list;
		}

		// Awake and OnEnable for every behaviour that has not had them, on active objects in the scene.
		internal static void Activate(GameObject root)
		{
			if (loading || root.InPrefab) return;
			foreach (GameObject go in Tree(root))
			{
				if (!go.activeInHierarchy) continue;
				foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
				{
					if (b.awoken || b.destroyed) continue;
					b.awoken = true;
					Call(b, "Awake");
					if (b.enabled && go.activeInHierarchy) Call(b, "OnEnable");
				}
			}
		}

		internal static void ChangeActivation(GameObject root, Action change)
		{
			List<GameObject> tree = Tree(root);
			bool[] before = tree.Select(o => o.activeInHierarchy && !o.InPrefab).ToArray();
			change();
			if (loading) return;
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject go = tree[i];
				bool now = go.activeInHierarchy && !go.InPrefab;
				if (now == before[i]) continue;
				if (now)
				{
					foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
					{
						if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
						if (b.enabled) Call(b, "OnEnable");
					}
				}
				else
				{
					foreach (Behaviour b in go.components.OfType<Behaviour>().Where(b => b.awoken).ToList())
					{
						if (b.enabled) Call(b, "OnDisable");
						Coroutines.Stop(b, null);
					}
				}
			}
		}

		internal static void QueueDestroy(Object obj, float at)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (!(obj is GameObject) && !(obj is Component))
			{
				obj.destroyed = true;
				return;
			}
			if (go == null)
			{
				Component c = (Component)obj;
				Retire(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
				return;
			}
			bool active = go.activeInHierarchy;
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToList()) Retire(c, active);
			go.destroyed = true;
			go.transform.SetParentSilently(null);
			objects.Remove(go);
		}

		static void Retire(Component c, bool active)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken && !c.gameObject.InPrefab)
			{
				if (active && b.enabled) Call(b, "OnDisable");
				Call(b, "OnDestroy");
				Coroutines.Stop(b, null);
			}
			c.destroyed = true;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name);
			methods[key] = found;
			return found;
		}

		// Calls a message method if the behaviour has it; an IEnumerator result runs as a coroutine.
		internal static void Call(Behaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
				// Any message method that returns IEnumerator starts a coroutine here, Awake and
				// Update included; Unity runs only some messages, such as Start, as coroutines and
				// rejects an Update that returns IEnumerator.
				if (result is IEnumerator) Coroutines.Start((MonoBehaviour)b, (IEnumerator)result, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}
}
