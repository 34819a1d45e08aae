// Drives the game as its player does: the scenes example/ builds, through the commands example/ takes.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share static game state and Console.Out, which is why the assembly turns off parallel
/// tests.
/// </summary>
static class Play
{
	public static string Capture(System.Action act)
	{
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		try { act(); }
		finally { System.Console.SetOut(console); }
		return output.ToString();
	}

	public static string Run(params string[] commands)
	{
		return Capture(() => { foreach (string c in commands) Program.Run(c); });
	}

	// The main menu, as a new start of the program leaves it.
	public static void Menu(bool touch = false)
	{
		// These statics outlive each test in this process, so they are set back before the program
		// starts again.
		Application.hasQuit = false;
		Time.timeScale = 1;
		WaveSpawner.healthMultiplier = 1;
		WaveSpawner.EnemiesAlive = 0;
		BuildManager.beingDragged = false;
		Capture(() => Program.Start(touch));
	}

	// The level, with these turrets chosen in the turret selection.
	public static void Level(params int[] turrets)
	{
		Menu();
		Choose(turrets);
	}

	public static void Choose(params int[] turrets)
	{
		Run("send MainMenu Play", "wait 1.2");
		foreach (int t in turrets) Run("send TurretSelection Select " + t, "send TurretSelection AddTurret");
		Run("send TurretSelection Play", "wait 1.2");
	}

	// Drags a turret from the shop onto a tile.
	public static string Build(string select, string node)
	{
		// Enter comes before the drop, because the drop builds on the hovered tile. Exit comes
		// after it.
		return Run("send Shop " + select, "send " + node + " OnMouseEnter", "send GameMaster BuildNodeEndDrag", "send " + node + " OnMouseExit");
	}

	public static string Click(string node)
	{
		return Run("send " + node + " OnMouseDown", "send " + node + " OnMouseUp");
	}

	// Runs frames until done, for at most that much game time.
	public static string Until(System.Func<bool> done, float seconds)
	{
		// This stops as soon as done holds. Running out of time is not an error, so callers assert
		// afterwards.
		return Capture(() => { for (float t = 0; t < seconds && !done(); t += PlayerLoop.step) Program.Run("wait 0.02"); });
	}

	/// <summary>
	/// First throws when no object has that name.
	/// </summary>
	public static GameObject Obj(string name) { return Program.All().First(g => g.name == name); }
	public static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<Text>(name).text; }
	public static bool Active(string name) { return Obj(name).activeInHierarchy; }
	public static string Scene { get { return SceneManager.GetActiveScene().name; } }
	public static int Count(string name) { return Program.All().Count(g => g.name == name); }
	public static T[] All<T>() { return Program.All().Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray(); }
}
