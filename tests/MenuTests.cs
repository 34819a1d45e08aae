/*
 * Checks the main menu's fade and quit, the looping menu enemies, the orbiting menu camera, the
 * mode buttons, and the builder and turret selection scenes. Menu loads the main menu, and "send"
 * commands press its buttons; a 1.2 s wait is enough for a fade to finish and the next scene to
 * load. Choices made in the selection scenes are read back through BuilderSelect.instance and
 * TurretSelection.instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
	[Fact]
	public void PlayFadesOutToTheTurretSelectionAndQuitQuits()
	{
		Menu();
		Run("send MainMenu Play", "wait 0.5");
		Assert.Equal("MainMenu", Scene);
		// Half a second into the fade the fader is about half opaque, and the scene has not
		// changed yet.
		Assert.InRange(Get<Image>("SceneFader").color.a, 0.4f, 0.6f);
		Run("wait 0.6");
		Assert.Equal("MenuBuildSel", Scene);
		Menu();
		Run("send MainMenu Quit");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void MenuEnemiesWalkTheWaypointLoopForEver()
	{
		Menu();
		Vector3[] points = Waypoints.points.Select(p => p.position).ToArray();
		int[] visits = new int[points.Length];
		// 400 samples at 0.1 s each make 40 s; every waypoint must be passed at least twice.
		for (int i = 0; i < 400; i++)
		{
			Run("wait 0.1");
			Vector3 at = Obj("MenuEnemy1").transform.position;
			for (int p = 0; p < points.Length; p++)
				if (Vector3.Distance(at, points[p]) < 1) visits[p]++;
		}
		Assert.All(visits, v => Assert.InRange(v, 2, 400));
	}

	[Fact]
	public void TheCameraOrbitsWhileAButtonIsHeldAndStaysWithinItsHeight()
	{
		Menu();
		// Without a button held, mouse movement leaves the camera at (0, 5, -30).
		Run("axis Mouse X 3", "axis Mouse Y -5", "wait 0.5");
		Assert.Equal(new Vector3(0, 5, -30), Obj("MainCamera").transform.position);
		Run("button 0 down", "wait 0.5", "button 0 up", "axis Mouse X 0", "axis Mouse Y 0", "wait 1");
		Vector3 orbited = Obj("MainCamera").transform.position;
		// Held, it orbits: the height stops at 10 while the horizontal distance from the origin
		// stays 30.
		Assert.Equal(10, orbited.y);
		Assert.NotEqual(0, orbited.x);
		Assert.Equal(30, Vector3.Distance(new Vector3(orbited.x, 0, orbited.z), Vector3.zero), 3);
	}

	[Fact]
	public void EachModeClosesThePanelShowsItsObjectsAndMarksItsButton()
	{
		Menu();
		ModesUIButtonController modes = Get<ModesUIButtonController>("ModesController");
		// Survival is marked pressed before anything is chosen.
		Assert.Equal(modes.pressedColor, modes.survivalButton.colors.normalColor);
		Run("send ModesController SelectDefault");
		Assert.True(Active("ModesPanel") && Active("SurvivalMode"));
		foreach (string mode in new[] { "Timed", "Nightmare", "Duel", "Survival" })
		{
			Run("send ModesController Select" + mode);
			Assert.False(Active("ModesPanel"));
			// Only the chosen mode's objects are active, and the shop panel is hidden.
			Assert.Equal(new[] { mode + "Mode" }, new[] { "TimedMode", "SurvivalMode", "NightmareMode", "DuelMode", "ShopPanel" }.Where(Active));
			Assert.Equal(modes.pressedColor, Get<Button>(mode + "Button").colors.normalColor);
			Assert.Equal(3, new[] { "Timed", "Survival", "Nightmare", "Duel" }.Count(b => Get<Button>(b + "Button").colors.normalColor == modes.normalColor));
		}
		// After the shop is opened, SelectDefault leaves the modes panel closed.
		Run("send ModesController SelectShop", "send ModesController SelectDefault");
		Assert.True(Active("ShopPanel"));
		Assert.False(Active("ModesPanel"));
		Run("send ModesButton ToggleModesUI");
		Assert.True(Active("ModesPanel"));
		Run("send ModesButton ToggleModesUI");
		Assert.False(Active("ModesPanel"));
	}

	[Fact]
	public void TheBuilderChoiceIsKeptAndTheLevelLoads()
	{
		Menu();
		Run("send MainMenu Play", "wait 1.2", "send BuilderSelect Menu", "wait 1.2");
		Assert.Equal("MainMenu", Scene);
		Run("send MainMenu Play", "wait 1.2", "send BuilderSelect PlayElemental", "wait 1.2");
		Assert.Equal("MainLevel", Scene);
		// The builder choice is still held by BuilderSelect.instance once the level has loaded.
		Assert.Equal("Elemental", BuilderSelect.instance.builderSelect);
		Run("send PauseMenu Toggle", "send PauseMenu Menu", "wait 1.2", "send MainMenu Play", "wait 1.2", "send BuilderSelect Quit");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void BrowsingShowsEachTurretAndSelectingMarksIt()
	{
		Menu();
		Run("send MainMenu Play", "wait 1.2");
		Assert.True(Active("StandardTurret"));
		Run("send TurretSelection Select 2");
		Assert.Equal(new[] { "MissileLauncher" }, Scenes.Turrets.Where(Active));
		// Selecting index 2 shows only the missile launcher and its cost, damage, range and
		// upgrade cost.
		Assert.Equal(new[] { "$250", "60 splash", "20", "$150" }, new[] { "CostText", "DamageText", "RangeText", "UpgradeCostText" }.Select(Text));
		Assert.Equal("Missiles with splash damage", Text("AbilityText"));
		// AddTurret toggles: the first call marks the turret and changes the button text, the
		// second unmarks it.
		Run("send TurretSelection AddTurret");
		Assert.True(Active("Check2"));
		Assert.Equal("Deselect Turret", Text("SelectTurretText"));
		Run("send TurretSelection AddTurret");
		Assert.False(Active("Check2"));
		Run("send TurretSelection Play", "wait 1.2");
		Assert.Equal("MainLevel", Scene);
		Run("send PauseMenu Toggle", "send PauseMenu Menu", "wait 1.2", "send MainMenu Play", "wait 1.2", "send TurretSelection Menu", "wait 1.2");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void AtMostFiveTurretsAreChosenAndQuickSelectStartsWithAStarterGun()
	{
		Menu();
		Run("send MainMenu Play", "wait 1.2");
		TurretSelection selection = TurretSelection.instance;
		for (int i = 0; i < 6; i++) Run("send TurretSelection Select " + i, "send TurretSelection AddTurret");
		// Six additions keep only the first five indices.
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, selection.turretsToUse);
		Assert.False(Active("Check5"));
		Assert.True(Active("StartGame"));
		Run("send TurretSelection Select 4", "send TurretSelection AddTurret");
		// Removing one of the five hides the start button again.
		Assert.False(Active("StartGame"));
		for (int i = 0; i < 20; i++)
		{
			Run("send TurretSelection QuickSelect");
			Assert.Equal(5, selection.turretsToUse.Distinct().Count());
			// Each quick selection picks five different turrets, the first being 0 or 1, with
			// exactly their checks shown.
			Assert.InRange(selection.turretsToUse[0], 0, 1);
			Assert.Equal(selection.turretsToUse.OrderBy(t => t), Enumerable.Range(0, 8).Where(t => Active("Check" + t)));
			Assert.True(Active("StartGame"));
		}
		Run("send TurretSelection ClearAllTurrets");
		Assert.Empty(selection.turretsToUse);
		Assert.False(Enumerable.Range(0, 8).Any(t => Active("Check" + t)) || Active("StartGame"));
	}
}
