// Stand-in for Unity's built-in components and services that the scripts call (UnityEngine.Collider, Renderer,
// Material, AudioSource, LineRenderer, ParticleSystem, Light, AnimationCurve, Physics, Input, Application,
// Debug, Random, Gizmos and the inspector attributes). Nothing is drawn or heard: a sound prints "play NAME".
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		/// <summary>
		/// The box is centred on the object's position with size as its full extent, and rotation
		/// and scale are ignored. Unity's Collider has no size of its own, and its bounds are the
		/// world box of the actual shape.
		/// </summary>
		public Vector3 size = Vector3.one; // host's part: the box's size, set by the scene
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared, instance;

		public Material material
		{
			get
			{
				if (instance == null && shared != null)
					instance = new Material { name = shared.name + " (Instance)", color = shared.color };
				return instance;
			}
			set { shared = value; instance = null; }
		}
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.forward };

		public int positionCount
		{
			get { return positions.Count; }
			set
			{
				while (positions.Count > value) positions.RemoveAt(positions.Count - 1);
				while (positions.Count < value) positions.Add(Vector3.zero);
			}
		}
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { if (index < positions.Count) positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called. In Unity it turns false by itself once a
		/// non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; System.Console.WriteLine("play " + gameObject.name); }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
	}

	public class Light : Behaviour { }

	public class AnimationCurve
	{
		float t0, v0, t1, v1;
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
		}
		public float Evaluate(float time) { return v0 + (v1 - v0) * Mathf.Clamp((time - t0) / (t1 - t0), 0, 1); }
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject g in PlayerLoop.SceneObjects())
			{
				Collider c = g.GetComponent<Collider>();
				if (c == null || !g.activeInHierarchy) continue;
				Vector3 min = c.bounds.min, max = c.bounds.max;
				Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				if (Vector3.Distance(nearest, position) <= radius) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public enum KeyCode { Escape, P }
	public enum TouchPhase { Began, Moved, Stationary }

	public struct Touch
	{
		public Vector2 position;
		public int fingerId;
		public TouchPhase phase;
	}

	// Input is the host's state: it sets what the player holds and touches.
	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;
		public static bool touchSupported;

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key.ToString().ToLower()); }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetMouseButton(int button) { return held.Contains("mouse " + button); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// Host's part.
		public static void SetKey(string name, bool down)
		{
			if (down && held.Add(name)) pressed.Add(name);
			if (!down) held.Remove(name);
		}
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetTouches(params Vector2[] points)
		{
			for (int i = 0; i < points.Length; i++)
			{
				TouchPhase phase = i >= touches.Count ? TouchPhase.Began : touches[i].position.x == points[i].x && touches[i].position.y == points[i].y ? TouchPhase.Stationary : TouchPhase.Moved;
				Touch touch = new Touch { position = points[i], fingerId = i, phase = phase };
				if (i < touches.Count) touches[i] = touch; else touches.Add(touch);
			}
			touches.RemoveRange(points.Length, touches.Count - points.Length);
		}
		internal static void EndFrame()
		{
			pressed.Clear();
			for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { position = touches[i].position, fingerId = i, phase = TouchPhase.Stationary };
		}
	}

	public enum RuntimePlatform { LinuxPlayer, WebGLPlayer }

	public static class Application
	{
		/// <summary>
		/// The platform is always LinuxPlayer here, whatever machine runs the game, unlike Unity,
		/// which reports the real platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool hasQuit; // host's part: the host's loop ends
		public static void Quit() { hasQuit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
		public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	// The editor draws gizmos; here they do nothing.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class HeaderAttribute : System.Attribute { public HeaderAttribute(string header) { } }
	public class HideInInspector : System.Attribute { }
	public class RangeAttribute : System.Attribute { public RangeAttribute(float min, float max) { } }
	public class RequireComponent : System.Attribute { public RequireComponent(System.Type type) { } }
}
