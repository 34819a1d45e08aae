// Stand-in for Unity's UI (UnityEngine.UI), its event system (UnityEngine.EventSystems), scene loading
// (UnityEngine.SceneManagement) and the Unity Ads service (UnityEngine.Advertisements). No UI is laid out;
// the ad service is not rebuilt: it prints that an ad would show.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { MiddleLeft, MiddleRight }
}

namespace UnityEngine.Events { }
namespace UnityEngine.SocialPlatforms { }

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public TextAnchor alignment;
	}

	public class Image : MonoBehaviour
	{
		public Color color = new Color(1, 1, 1, 1);
		public float fillAmount = 1;
	}

	public struct ColorBlock
	{
		public Color normalColor;
	}

	public class Button : MonoBehaviour
	{
		public ColorBlock colors;
		public bool interactable = true;
		public void Select() { }
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }
		void OnEnable() { current = this; }
		public bool IsPointerOverGameObject() { return false; }
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
	}

	public class PointerEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public GameObject[] GetRootGameObjects() { return PlayerLoop.roots.ToArray(); } // host's part
	}

	public static class SceneManager
	{
		static Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
		static string active, pending;

		// Host's part: the code that builds a scene, as the editor's scene data would.
		public static void Register(string sceneName, System.Action build) { builders[sceneName] = build; }

		public static void LoadScene(string sceneName) { pending = sceneName; }
		public static Scene GetActiveScene() { return new Scene { name = active }; }

		internal static void LoadPending()
		{
			if (pending == null) return;
			active = pending;
			pending = null;
			PlayerLoop.Clear();
			System.Console.WriteLine("scene " + active);
			builders[active]();
			PlayerLoop.Wake(PlayerLoop.roots.ToArray());
		}
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Show() { System.Console.WriteLine("ad: an ad would show here"); }
	}
}
