// Stand-in for the Unity engine's core (no engine can run here): objects, components, the
// hierarchy, SendMessage, coroutines, Instantiate and Destroy, and the player loop that a host
// drives a frame at a time through EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static void Destroy(Object obj) { EngineLoop.Destroy(obj); }

		public static T Instantiate<T>(T original) where T : Object { return EngineLoop.Instantiate(original); }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform m_transform;
		bool m_active = true;
		internal bool assetRoot;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_go = this;
			components.Add(m_transform);
			EngineLoop.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool isAsset { get { Transform t = transform; while (t.parent != null) t = t.parent; return t.gameObject.assetRoot; } }

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool was = activeInHierarchy;
			m_active = value;
			if (was != activeInHierarchy) EngineLoop.ActiveChanged(this, !was);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component[] GetComponents(Type type) { return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_go = this;
			components.Add(c);
			EngineLoop.Added(c);
			return c;
		}

		public void SendMessage(string methodName) { EngineLoop.SendMessage(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { EngineLoop.SendMessage(this, methodName, value, true); }

		/// <summary>Finds an object by its path ("Root/Child/Leaf"), in the scene or among the host's prefabs.</summary>
		public static GameObject Find(string path)
		{
			// Unity's GameObject.Find returns only active objects, but this search also matches
			// inactive ones and, because the list it walks also holds marked prefabs, prefab
			// assets as well as scene objects.
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (GameObject go in EngineLoop.objects)
			{
				if (go.destroyed || go.transform.parent != null || go.name != parts[0]) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.Find(parts[1]);
				if (t != null) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_go;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.transform; } }
		public override string name { get { return m_go.name; } set { m_go.name = value; } }

		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		internal bool awoken;
		internal bool started;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (awoken && this is MonoBehaviour b && gameObject.activeInHierarchy) EngineLoop.Message(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal int yieldFrame;
		internal bool done;
	}

	public class AsyncOperation
	{
		/// <summary>
		/// This always reports done, so a coroutine that yields one resumes on the next frame; in
		/// Unity, isDone turns true only once the operation has finished.
		/// </summary>
		public virtual bool isDone { get { return true; } }
	}

	public class Transform : Component
	{
		Transform m_parent;
		readonly List<Transform> children = new List<Transform>();
		Vector3 m_local = Vector3.zero;
		Vector3 m_forward = new Vector3(0, 0, 1);

		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get { return m_parent; } }
		public int childCount { get { return children.Count; } }
		public Vector3 localPosition { get { return m_local; } set { m_local = value; } }

		public Vector3 position
		{
			// The world position here is the parent's world position plus the local offset; unlike
			// Unity, the parent's rotation and scale are not applied.
			get { return m_parent == null ? m_local : m_parent.position + m_local; }
			set { m_local = m_parent == null ? value : value - m_parent.position; }
		}

		public Vector3 forward { get { return m_forward; } set { m_forward = value.normalized; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>Finds a descendant by a path of child names, inactive ones included.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (m_parent != null) m_parent.children.Remove(this);
			m_parent = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) position = world;
		}

		/// <summary>
		/// worldUp is ignored and only the stored forward vector changes; Unity's LookAt rotates
		/// the whole transform and uses worldUp to set its roll.
		/// </summary>
		public void LookAt(Transform target, Vector3 worldUp) { forward = target.position - position; }

		internal void Detach() { if (m_parent != null) m_parent.children.Remove(this); }
	}

	/// <summary>
	/// The player loop, for a host to drive: loading a scene (Awake and OnEnable once the loaded
	/// objects hold their inspector values), then a frame at a time: Start, Update, coroutines,
	/// LateUpdate, OnGUI, and the end-of-frame Destroy.
	/// </summary>
	public static class EngineLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>While true, new components wait for EndLoad before their Awake, as in a scene load.</summary>
		public static bool loading;
		public static bool quitRequested;
		/// <summary>Raised each frame after the coroutines, with the frame's step (the tween stand-in runs on it).</summary>
		public static event Action<float> frameTick;

		/// <summary>Starts anew: the scene before is unloaded (OnDisable, then destroyed) and time starts again.</summary>
		public static void Reset()
		{
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				Message(b, "OnDisable");
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); coroutines.Clear(); destroyQueue.Clear();
			loading = false; quitRequested = false; frameTick = null;
			Time.Reset();
			Input.Reset();
			GUI.labels.Clear();
		}

		/// <summary>Marks an object as an asset (a prefab): it stays out of the scene and its copies join it.</summary>
		public static void MakeAsset(GameObject go) { go.assetRoot = true; }

		public static void BeginLoad() { loading = true; }

		public static void EndLoad()
		{
			loading = false;
			foreach (GameObject go in objects.ToArray())
				Wake(go);
		}

		static bool InScene(GameObject go) { return !go.destroyed && !go.isAsset; }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour b && !loading && InScene(c.gameObject) && c.gameObject.activeInHierarchy)
				WakeBehaviour(b);
		}

		static void Wake(GameObject go)
		{
			if (!InScene(go) || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.awoken) WakeBehaviour(b);
		}

		static void WakeBehaviour(MonoBehaviour b)
		{
			b.awoken = true;
			Message(b, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (loading || !InScene(go)) return;
			foreach (GameObject o in Tree(go))
			{
				if (o != go && !o.activeSelf) continue;
				foreach (Component c in o.components.ToArray())
				{
					if (!(c is MonoBehaviour b)) continue;
					if (nowActive && !b.awoken) { if (o.activeInHierarchy) WakeBehaviour(b); }
					else if (b.awoken && b.enabled) Message(b, nowActive ? "OnEnable" : "OnDisable");
				}
			}
		}

		static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				for (int k = 0; k < list[i].transform.childCount; k++)
					list.Add(list[i].transform.GetChild(k).gameObject);
			return list;
		}

		/// <summary>Runs one frame of the player loop with the given step as Time.deltaTime.</summary>
		public static void Frame(float step)
		{
			Time.deltaTime = step;
			Time.time += step;
			Time.frameCount++;
			// Rigidbodies move here once per frame by velocity times this frame's step, not on
			// Unity's separate fixed timestep.
			foreach (Rigidbody rb in All<Rigidbody>())
				rb.transform.position += rb.velocity * step;
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				if (!b.started) { b.started = true; Message(b, "Start"); }
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				if (b.started) Message(b, "Update");
			StepCoroutines();
			if (frameTick != null) frameTick(step);
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				if (b.started) Message(b, "LateUpdate");
			GUI.labels.Clear();
			// OnGUI runs once per frame here, while Unity may call it several times per frame,
			// once for each GUI event such as layout and repaint.
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				if (b.started) Message(b, "OnGUI");
			FlushDestroy();
			Input.EndFrame();
		}

		/// <summary>The enabled components of type T on the active objects of the scene, in creation order.</summary>
		internal static List<T> All<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!InScene(go) || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is T t && !c.destroyed && (!(c is Behaviour b) || (b.enabled && (!(c is MonoBehaviour) || b.awoken))))
						list.Add(t);
			}
			return list;
		}

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		internal static void Message(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 0);
			if (m != null) Call(b, m, null);
		}

		static object Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(b, args);
				if (result is IEnumerator routine) { StartCoroutine(b, routine); return null; }
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + b.GetType().Name + "." + m.Name + ")");
				return null;
			}
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || c.destroyed) continue;
				MethodInfo m = hasValue ? FindMethod(b.GetType(), name, 1) : null;
				if (m != null) { received = true; Call(b, m, new[] { value }); continue; }
				m = FindMethod(b.GetType(), name, 0);
				if (m != null) { received = true; Call(b, m, null); }
			}
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (c.routine.MoveNext()) { c.waitFor = c.routine.Current; c.yieldFrame = Time.frameCount; return; }
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (coroutine of " + c.owner.GetType().Name + ")");
			}
			c.done = true;
			coroutines.Remove(c);
		}

		static void StepCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				// Any yielded value other than a pending WWW or AsyncOperation, including a
				// Coroutine or a WaitForSeconds, resumes on the next frame here; Unity waits for
				// the nested coroutine or for the time to pass.
				if (c.yieldFrame >= Time.frameCount) continue;
				if (c.waitFor is WWW w && !w.isDone) continue;
				if (c.waitFor is AsyncOperation a && !a.isDone) continue;
				Step(c);
			}
		}

		/// <summary>True while a coroutine still waits on a web request.</summary>
		public static bool WebPending
		{
			get
			{
				foreach (Coroutine c in coroutines)
					if (c.waitFor is WWW || c.waitFor is AsyncOperation) return true;
				return false;
			}
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void FlushDestroy()
		{
			foreach (Object obj in destroyQueue.ToArray())
			{
				GameObject go = obj as GameObject;
				List<GameObject> tree = go != null ? Tree(go) : new List<GameObject>();
				foreach (GameObject o in tree)
					foreach (Component c in o.components.ToArray())
						Gone(c);
				if (obj is Component comp) { Gone(comp); comp.gameObject.components.Remove(comp); }
				foreach (GameObject o in tree) { o.destroyed = true; objects.Remove(o); }
				if (!ReferenceEquals(go, null)) go.transform.Detach();
			}
			destroyQueue.Clear();
		}

		static void Gone(Component c)
		{
			// Only OnDisable is sent here; Unity also sends OnDestroy to each behaviour that had
			// run Awake.
			if (c is MonoBehaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Message(b, "OnDisable");
			c.destroyed = true;
			coroutines.RemoveAll(r => r.owner == c);
		}

		internal static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			if (!loading)
				foreach (GameObject o in Tree(copy)) Wake(o);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			map[source] = go;
			map[source.transform] = go.transform;
			go.layer = source.layer;
			go.tag = source.tag;
			if (!source.activeSelf) go.SetActive(false);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.forward = source.transform.forward;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_go = go;
				go.components.Add(n);
				map[c] = n;
			}
			for (int i = 0; i < source.transform.childCount; i++)
				CloneTree(source.transform.GetChild(i).gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			// Every instance field declared below Behaviour is copied here, private and
			// non-serialized fields included; Unity copies only serialized fields and leaves the
			// others at their defaults.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			// Each UnityEvent field gets a new, empty instance here, whereas Unity copies the
			// event's persistent listeners to the clone.
			if (value is Events.UnityEventBase) return Activator.CreateInstance(value.GetType(), true);
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			// Any other reference value, such as an instance of a serializable class, is shared
			// with the original here, while Unity gives the clone its own deep copy of
			// serializable classes.
			return value;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static int frameCount;

		internal static void Reset() { deltaTime = 0; time = 0; frameCount = 0; }
	}
}
