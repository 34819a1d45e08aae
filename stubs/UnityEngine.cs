// Stand-in for the Unity engine's core (UnityEngine.Object, GameObject, Component, Transform, MonoBehaviour)
// and for the player loop that Unity runs: scenes, the life cycle, coroutines, Invoke, Destroy, Instantiate.
// A plain engine that lets the scripts run; nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// RunFrame drives the scripts. It advances a fixed clock, calls Start once and then Update on
	/// each running component, steps coroutines and repeated invokes, carries out due destroys and
	/// then loads any pending scene. Wake calls Awake once and OnEnable for the active objects
	/// under those it is given. Clone rebuilds a hierarchy, pointing references at the copies.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Only a GameObject can be cloned here, since original is cast to GameObject; Unity also
		/// accepts a component.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject clone = PlayerLoop.Clone((GameObject)(Object)original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			PlayerLoop.Wake(clone);
			return (T)(Object)clone;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { PlayerLoop.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine };
			if (PlayerLoop.Advance(co)) PlayerLoop.coroutines.Add(co);
			return co;
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float until;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		Transform t;
		public int layer;
		public string tag = "Untagged";

		// Host's part: a new object in the scene, or a prefab kept out of it.
		public GameObject(string name) : this(name, true) { }
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		GameObject(string name, bool inScene)
		{
			this.name = name;
			t = AddComponent<Transform>();
			if (inScene) PlayerLoop.roots.Add(this);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (t.parent == null || t.parent.go.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) PlayerLoop.Wake(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		// Host's part: the editor adds components.
		public T AddComponent<T>() where T : Component, new()
		{
			// A component added after its object was woken gets no Awake or OnEnable and so never
			// runs here, unlike Unity, which calls them at once on an active object.
			T c = new T { go = this };
			foreach (FieldInfo f in typeof(T).GetFields())
				if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
					f.SetValue(c, System.Activator.CreateInstance(f.FieldType));
			components.Add(c);
			return c;
		}

		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in PlayerLoop.SceneObjects())
				if (g.tag == tag && g.activeInHierarchy) found.Add(g);
			return found.ToArray();
		}

		// Host's part: a UI button, event trigger or mouse message calls METHOD on each component that has it.
		public bool SendMessage(string methodName, object value)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					ParameterInfo[] p = m.GetParameters();
					if (m.Name != methodName || p.Length > 1 || (p.Length == 1) != (value != null)) continue;
					found = true;
					PlayerLoop.Invoke(c, m, value == null ? null : new object[] { System.Convert.ChangeType(value, p[0].ParameterType) });
					break;
				}
			return found;
		}
	}

	public enum Space { World }

	public class Transform : Component, IEnumerable
	{
		Transform up;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		/// <summary>
		/// Rotation is kept as a world value and does not follow the parent here, unlike Unity.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// Adds the parent's position and ignores the parent's rotation and scale, unlike Unity.
		/// </summary>
		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}

		// Setting it is the host's part; the world position is kept.
		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 p = position;
				if (up != null) up.children.Remove(this); else PlayerLoop.roots.Remove(go);
				up = value;
				if (up != null) up.children.Add(this); else PlayerLoop.roots.Add(go);
				position = p;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void Translate(Vector3 translation, Space relativeTo) { position += translation; }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		/// <summary>
		/// Only the position moves; Unity also turns the rotation by the same angle.
		/// </summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Vector3 k = axis.normalized, v = position - point;
			float cos = Mathf.Cos(angle * Mathf.Deg2Rad), sin = Mathf.Sin(angle * Mathf.Deg2Rad);
			float dot = k.x * v.x + k.y * v.y + k.z * v.z;
			Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			position = point + v * cos + cross * sin + k * (dot * (1 - cos));
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static int frameCount { get; internal set; }
	}

	// Host's part: the frame loop, as SCENES.md and STANDIN.md order it.
	public static class PlayerLoop
	{
		public const float step = 0.02f;
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		internal class Invocation { internal MonoBehaviour owner; internal string method; internal float next, rate; }

		public static void RunFrame()
		{
			Time.frameCount++;
			// Every frame lasts a fixed 0.02 s scaled by timeScale, unlike Unity, where deltaTime
			// follows real frame time.
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Pathfinding.Seeker.AnswerPaths();

			List<Component> live = new List<Component>();
			foreach (GameObject g in SceneObjects()) live.AddRange(g.components);
			foreach (Component c in live)
				if (!c.started && Runs(c)) { c.started = true; Call(c, "Start"); }
			foreach (Component c in live)
				if (c.started && Runs(c)) Call(c, "Update");

			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == null || !co.owner.go.activeInHierarchy) coroutines.Remove(co);
				else if (Time.frameCount > co.frame && Time.time >= co.until && !Advance(co)) coroutines.Remove(co);

			foreach (Invocation i in invokes.ToArray())
				if (i.owner == null) invokes.Remove(i);
				else if (Time.time >= i.next) { i.next += i.rate; Call(i.owner, i.method); }

			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); Kill(d.Key); }

			Input.EndFrame();
			SceneManagement.SceneManager.LoadPending();
		}

		static bool Runs(Component c)
		{
			Behaviour b = c as Behaviour;
			return !c.destroyed && c.awoken && c.go.activeInHierarchy && (b == null || b.enabled);
		}

		internal static bool Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (System.Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message); return false; }
			WaitForSeconds wait = more ? co.routine.Current as WaitForSeconds : null;
			co.frame = Time.frameCount;
			co.until = wait == null ? 0 : Time.time + wait.seconds;
			return more;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject g in roots.ToArray()) Collect(g, all, false);
			return all;
		}

		static void Collect(GameObject g, List<GameObject> into, bool activeOnly)
		{
			if (activeOnly && !g.active) return;
			into.Add(g);
			foreach (Transform c in g.transform.children) Collect(c.go, into, activeOnly);
		}

		// Awake for those never woken, then OnEnable, for the active objects under each one given.
		internal static void Wake(params GameObject[] objects)
		{
			List<GameObject> active = new List<GameObject>();
			foreach (GameObject g in objects)
				if (g.activeInHierarchy) Collect(g, active, true);
			List<Component> comps = new List<Component>();
			foreach (GameObject g in active) comps.AddRange(g.components);
			foreach (Component c in comps)
				if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
			foreach (Component c in comps)
				if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) Call(c, "OnEnable");
		}

		/// <summary>
		/// No OnDisable or OnDestroy is called here, unlike Unity, and a destroyed component stays
		/// in its object's list.
		/// </summary>
		internal static void Kill(Object o)
		{
			GameObject g = o as GameObject;
			if (g == null) { o.destroyed = true; return; }
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform); else roots.Remove(g);
			List<GameObject> all = new List<GameObject>();
			Collect(g, all, false);
			foreach (GameObject x in all)
			{
				x.destroyed = true;
				foreach (Component c in x.components) c.destroyed = true;
			}
		}

		internal static void Clear()
		{
			foreach (GameObject g in roots.ToArray()) Kill(g);
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
		}

		internal static void Call(Component c, string name)
		{
			string key = c.GetType().FullName + "." + name;
			MethodInfo m;
			if (!messages.TryGetValue(key, out m))
			{
				for (System.Type t = c.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				messages[key] = m;
			}
			if (m != null) Invoke(c, m, null);
		}

		// A script's exception is printed and the frame goes on, as in Unity.
		internal static void Invoke(object target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
		}

		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Shell(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					for (System.Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
			return copy;
		}

		static GameObject Shell(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(g.name) { layer = g.layer, tag = g.tag, active = g.active };
			if (parent != null) c.transform.parent = parent;
			c.transform.localPosition = g.transform.localPosition;
			c.transform.rotation = g.transform.rotation;
			c.transform.localScale = g.transform.localScale;
			map[g] = c;
			map[g.transform] = c.transform;
			foreach (Component comp in g.components)
				if (!(comp is Transform))
				{
					Component n = (Component)System.Activator.CreateInstance(comp.GetType());
					n.go = c;
					c.components.Add(n);
					map[comp] = n;
				}
			foreach (Transform child in g.transform.children) Shell(child.go, c.transform, map);
			return c;
		}

		// References inside the copied hierarchy point at the copies; lists and arrays are copied, not shared.
		static object Map(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
			System.Array array = value as System.Array;
			if (array != null)
			{
				System.Array copy = (System.Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list == null) return value;
			IList listCopy = (IList)System.Activator.CreateInstance(value.GetType());
			foreach (object item in list) listCopy.Add(Map(item, map));
			return listCopy;
		}
	}
}
