// Unity's part, and no more: registers the scenes, loads MainMenu, runs frames and hands the player's
// clicks, keys and touches to the scripts as typed commands (one a line on standard input).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// With the --touch argument, the game starts with touch input reported as supported. Commands
	/// are then read one line at a time until standard input ends or a script quits the
	/// application.
	/// </summary>
	public static void Main(string[] args)
	{
		Start(args.Contains("--touch"));
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null) Run(line);
	}

	public static void Start(bool touch)
	{
		// Set before any scene loads, so the Start methods run in the second frame already see the
		// right value.
		Input.touchSupported = touch;
		Scenes.Register();
		SceneManager.LoadScene("MainMenu");
		PlayerLoop.RunFrame(); // loads the scene
		PlayerLoop.RunFrame(); // runs its Start methods, as Unity does before the player's first frame
	}

	public static void Run(string line)
	{
		// Words are split on spaces with empty entries dropped, so a blank or all-space line does
		// nothing.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		float f;
		switch (w[0])
		{
			case "send":
				GameObject target = w.Length > 2 ? Active(w[1]) : null;
				// A fourth word reaches the message as an int when it parses, and otherwise as the
				// string: "send Shop SelectTurret 3" passes 3. With fewer than three words nothing
				// is sent. A missing or inactive object is reported by Active.
				if (target != null && !target.SendMessage(w[2], w.Length > 3 ? (int.TryParse(w[3], out int n) ? n : (object)w[3]) : null))
					Console.WriteLine(w[1] + " has no " + w[2]);
				break;
			case "key":
			case "button":
				// "key p down" holds the key p, and "button 0 down" holds "mouse 0". Any other
				// last word releases it, and a command with the wrong number of words is ignored.
				if (w.Length == 3) Input.SetKey(w[0] == "key" ? w[1] : "mouse " + w[1], w[2] == "down");
				break;
			case "axis":
				// The last word is the value and every word between is the axis name, so names
				// with spaces work: "axis Mouse ScrollWheel 0.5" sets "Mouse ScrollWheel" to 0.5.
				// The invariant culture makes the decimal separator a dot.
				if (w.Length > 2 && float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out f))
					Input.SetAxis(string.Join(" ", w, 1, w.Length - 2), f);
				break;
			case "touch":
				// Numbers pair up as x and y, one pair per finger. An odd last number is dropped
				// by the halving, and a word that is not a number throws from float.Parse.
				float[] v = w.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				Input.SetTouches(Enumerable.Range(0, v.Length / 2).Select(i => new Vector2(v[2 * i], v[2 * i + 1])).ToArray());
				break;
			case "untouch":
				Input.SetTouches();
				break;
			case "toggle":
				GameObject toggle = w.Length > 1 ? Active(w[1]) : null;
				if (toggle != null) toggle.GetComponent<Toggle>().isOn = !toggle.GetComponent<Toggle>().isOn;
				break;
			case "wait":
				if (w.Length > 1 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out f))
					for (int i = 0; i < Math.Round(f / PlayerLoop.step) && !Application.hasQuit; i++) PlayerLoop.RunFrame();
				break;
			case "show":
				Console.WriteLine(SceneManager.GetActiveScene().name);
				// With a second word, every object whose name contains it is listed, active or
				// not; without one, only active objects carrying a Text are listed.
				foreach (GameObject g in All())
					if (w.Length > 1 ? g.name.Contains(w[1]) : g.activeInHierarchy && g.GetComponent<Text>() != null)
						Console.WriteLine(Describe(g));
				break;
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
		}
	}

	// Every object of the scene, active or not, parents before their children.
	public static IEnumerable<GameObject> All()
	{
		// Roots are reversed and children are pushed last to first, so the stack pops them in
		// hierarchy order: a depth-first walk with each parent before its subtree.
		Stack<Transform> open = new Stack<Transform>(SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform).Reverse());
		while (open.Count > 0)
		{
			Transform t = open.Pop();
			yield return t.gameObject;
			for (int i = t.childCount - 1; i >= 0; i--) open.Push(t.GetChild(i));
		}
	}

	// The active object of that name, or null with a line saying why.
	public static GameObject Active(string name)
	{
		// When several objects share a name, the first active one in hierarchy order wins. The
		// printed line tells a missing name apart from one that exists but is inactive.
		GameObject[] named = All().Where(g => g.name == name).ToArray();
		GameObject active = named.FirstOrDefault(g => g.activeInHierarchy);
		if (active == null) Console.WriteLine(named.Length == 0 ? "no object " + name : name + " is inactive");
		return active;
	}

	static string Describe(GameObject g)
	{
		// Each object gets one line: name, activity and world position always, then only the parts
		// the object has. Scale is added only when it is not one, and newlines in text are escaped
		// so the line stays whole.
		string s = g.name + (g.activeInHierarchy ? " active " : " inactive ") + g.transform.position;
		if (g.transform.localScale != Vector3.one) s += " scale " + g.transform.localScale;
		Text text = g.GetComponent<Text>();
		if (text != null) s += " text \"" + text.text.Replace("\n", "\\n") + "\" " + text.alignment;
		Image image = g.GetComponent<Image>();
		if (image != null) s += " fill " + image.fillAmount;
		Renderer rend = g.GetComponent<Renderer>();
		if (rend != null && rend.material != null) s += " material \"" + rend.material.name + "\" " + rend.material.color;
		Button button = g.GetComponent<Button>();
		if (button != null) s += " button " + button.colors.normalColor + (button.interactable ? " interactable" : " not interactable");
		Toggle toggle = g.GetComponent<Toggle>();
		if (toggle != null) s += toggle.isOn ? " on" : " off";
		LineRenderer line = g.GetComponent<LineRenderer>();
		if (line != null) s += " line " + (line.enabled ? "enabled " : "disabled ") + line.positionCount;
		AudioSource audio = g.GetComponent<AudioSource>();
		if (audio != null && audio.isPlaying) s += " playing";
		return s;
	}
}
