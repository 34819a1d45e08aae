/*
 * Runs the level and menu scenes through the Play helpers and checks the HUD, the coloured
 * console, game over, pause and its toggles, camera movement by keys, mouse and touch, sound, and
 * touch selection of turrets. Each case loads a scene with Level or Menu and feeds string commands
 * to Run, with waits between them so frames pass. It then reads the outcome back through Text,
 * Active, Obj, Get and PlayerStats.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ControlTests
{
	/// <summary>
	/// Text objects read in this order: money, lives, waves.
	/// </summary>
	static readonly string[] Hud = { "MoneyText", "LivesText", "WavesText" };

	[Fact]
	public void TheHudFollowsMoneyLivesAndWaves()
	{
		Level(0);
		Assert.Equal(new[] { "Money\n$400", "Lives\n20", "Wave\n0" }, Hud.Select(Text));
		// Building a standard turret is expected to take the money from $400 to $300, so it costs
		// 100.
		Build("SelectStandardTurrett", "Node_10_3");
		Run("send GameMaster SkipCountDown", "wait 0.1");
		// Lives is set directly; the following 0.02 s wait gives the HUD a frame to show 19.
		PlayerStats.Lives = 19;
		Run("wait 0.02");
		Assert.Equal(new[] { "Money\n$300", "Lives\n19", "Wave\n1" }, Hud.Select(Text));
	}

	[Fact]
	public void TheConsoleShowsColouredLinesForThreeSeconds()
	{
		Level(0);
		// 2.9 s and then 0.2 more straddle the three seconds for which a console line stays up.
		Run("send Shop SelectStandardTurrett", "wait 2.9");
		Assert.True(Active("ConsoleText"));
		Assert.Equal("<color=yellow>Turret Selected\n</color>", Text("ConsoleText"));
		Run("wait 0.2");
		Assert.False(Active("ConsoleText"));
		Assert.Equal("", Text("ConsoleText"));
	}

	[Fact]
	public void TheConsoleStartsOverAfterThreeLines()
	{
		Level(0);
		// Run's output is prepended only so that each send happens before the console is read;
		// splitting on the closing colour tag gives one more piece than there are lines, hence the
		// minus one.
		int[] lines = Enumerable.Range(0, 8).Select(i => Run("send Shop SelectStandardTurrett") + Text("ConsoleText")).Select(t => t.Split("</color>").Length - 1).ToArray();
		Assert.Equal(new[] { 1, 2, 3, 1, 2, 3, 1, 2 }, lines);
	}

	[Fact]
	public void AtNoLivesTheGameIsOverThenRetryOrMenu()
	{
		Level();
		Run("wait 0.1");
		// With one life left, the first enemy to reach the end ends the game; 40 is the limit in
		// seconds for Until.
		PlayerStats.Lives = 1;
		string output = Run("send GameMaster SkipCountDown") + Until(() => Active("GameOver"), 40);
		Assert.Contains("GAMEOVER\nplay GameOverSound", output);
		// No ad at the moment of game over; the next assertion expects one within the following
		// 1.1 s.
		Assert.DoesNotContain("ad:", output);
		Assert.Equal("1", Text("RoundsText"));
		Assert.False(Active("TopMenu") || Active("BuildPhase"));
		Assert.Contains("ad: an ad would show here", Run("wait 1.1"));
		Run("send GameOver Retry", "wait 1.2");
		Assert.Equal("MainLevel", Scene);
		Assert.False(Active("GameOver"));
		Assert.Equal(20, PlayerStats.Lives);
		// Dropping lives to zero again brings the game-over panel back, so that its Menu button
		// can be sent.
		PlayerStats.Lives = 0;
		Run("wait 0.1", "send GameOver Menu", "wait 1.2");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void PauseStopsTheGameUntilResumedAndOffersRetryAndMenu()
	{
		Level();
		Run("send GameMaster SkipCountDown", "wait 0.5", "key p down", "wait 0.1", "key p up");
		Assert.True(Active("PausePanel"));
		Assert.False(Active("TopMenu") || Active("WaveInfo"));
		// Two seconds of waiting while paused must neither move the walker nor spawn another.
		Vector3 paused = Obj("Walker(Clone)").transform.position;
		Run("wait 2");
		Assert.Equal(paused, Obj("Walker(Clone)").transform.position);
		Assert.Equal(1, Count("Walker(Clone)"));
		Run("key escape down", "wait 0.1", "key escape up");
		Assert.False(Active("PausePanel"));
		Assert.True(Active("TopMenu"));
		Assert.NotEqual(paused, Obj("Walker(Clone)").transform.position);
		// Retry from the pause menu must also put the time scale back to 1 and the round count to
		// 0.
		Run("send PauseMenu Toggle", "send PauseMenu Retry", "wait 1.2");
		Assert.Equal(0, PlayerStats.Rounds);
		Assert.Equal(1, Time.timeScale);
		Run("send PauseMenu Toggle", "send PauseMenu Menu", "wait 1.2");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void ThePauseMenuTogglesSwitchTheGridAndTheConsoleSide()
	{
		Level();
		// Each toggle is flipped first and the matching PauseMenu handler sent after it, so the
		// handler reads the new state.
		Run("send PauseMenu Toggle", "toggle GridToggle", "send PauseMenu ToggleGridView");
		Assert.All(All<Node>(), n => Assert.Equal("GroundBorder (Instance)", n.GetComponent<Renderer>().material.name));
		Run("toggle GridToggle", "send PauseMenu ToggleGridView");
		Assert.All(All<Node>(), n => Assert.Equal("grassborder (Instance)", n.GetComponent<Renderer>().material.name));
		Run("toggle ConsoleRightToggle", "send PauseMenu ToggleConsoleText");
		Assert.Equal(TextAnchor.MiddleRight, Get<Text>("ConsoleText").alignment);
		Run("toggle ConsoleRightToggle", "send PauseMenu ToggleConsoleText");
		Assert.Equal(TextAnchor.MiddleLeft, Get<Text>("ConsoleText").alignment);
	}

	[Fact]
	public void TheLevelCameraPansAndZoomsWithinItsBounds()
	{
		Level();
		Transform camera = Obj("MainCamera").transform;
		// Starting from (0, 40, 30), 0.2 s of w takes z to 25 and 0.2 s of a takes x to 5, a speed
		// of 25 units a second.
		Run("key w down", "wait 0.2", "key w up", "key a down", "wait 0.2", "key a up");
		Assert.Equal(new Vector3(5, 40, 25), camera.position);
		// Four seconds at that speed would carry the camera far beyond the expected (-25, 10, 85),
		// so x, y and z stop at those limits.
		Run("key d down", "key s down", "axis Mouse ScrollWheel 0.1", "wait 4", "key d up", "key s up");
		Assert.Equal(new Vector3(-25, 10, 85), camera.position);
		// Scrolling the other way for a second is expected to leave the height at 50.
		Run("axis Mouse ScrollWheel -0.1", "wait 1", "axis Mouse ScrollWheel 0");
		Assert.Equal(50, camera.position.y);
	}

	[Fact]
	public void TheCameraStaysStillWhileDraggingAndAfterTheGameIsOver()
	{
		Level(0);
		Transform camera = Obj("MainCamera").transform;
		// While a turret is being dragged, holding s leaves the camera at (0, 40, 30); once the
		// drag ends, it moves to z 35 in 0.2 s.
		Run("send Shop SelectStandardTurrett", "key s down", "wait 0.2");
		Assert.Equal(new Vector3(0, 40, 30), camera.position);
		Run("send GameMaster BuildNodeEndDrag", "wait 0.2");
		Assert.Equal(new Vector3(0, 40, 35), camera.position);
		// After the game is over, the camera must stay where it was despite s still being held.
		PlayerStats.Lives = 0;
		Run("wait 0.1");
		Vector3 over = camera.position;
		Run("wait 0.5", "key s up");
		Assert.Equal(over, camera.position);
	}

	[Fact]
	public void OnATouchScreenOneFingerPansAndTwoPinchToZoom()
	{
		Menu(true);
		Choose();
		Transform camera = Obj("MainCamera").transform;
		// A 20 by 10 pixel drag moves the camera 0.8 and 0.4 along x and z, 0.04 units a pixel.
		Run("touch 100 100", "wait 0.1", "touch 120 110", "wait 0.02", "untouch");
		Assert.Equal(new Vector3(0.8f, 40, 30.4f), camera.position);
		Run("wait 0.1", "touch 100 100 200 200", "wait 0.1", "touch 50 50 250 250", "wait 0.02", "untouch");
		// The fingers' distance grows from 100√2 to 200√2 pixels, an increase of 100√2; the
		// expected height falls from 40 by that times 5 times 0.02, checked to three decimals.
		Assert.Equal(40 - 100 * System.Math.Sqrt(2) * 5 * 0.02, camera.position.y, 3);
	}

	[Fact]
	public void SoundsPlayForEachActionAndNoneWhileSoundIsOff()
	{
		Level(0);
		string output = Build("SelectStandardTurrett", "Node_12_0") + Build("SelectStandardTurrett", "Node_10_3") + Run("wait 0.1")
			+ Click("Node_10_3") + Run("send NodeUI Upgrade") + Click("Node_10_3") + Run("send NodeUI Sell", "send GameMaster SkipCountDown", "wait 3");
		// The turret's own shot sound is printed under its clone's name.
		foreach (string sound in new[] { "BuildSound", "UpgradeSound", "SellSound", "GameStartSound", "StandardTurret(Clone)" })
			Assert.Contains("play " + sound + "\n", output);
		// With sound switched off, AudioMaster is inactive and no play line appears, not even
		// while building.
		Run("send PauseMenu Toggle", "toggle SoundToggle", "send PauseMenu ToggleSound", "send PauseMenu Toggle");
		Assert.False(Active("AudioMaster"));
		Assert.DoesNotContain("play", Run("wait 3") + Build("SelectStandardTurrett", "Node_10_5"));
	}

	[Fact]
	public void TappingSelectsATurretOrDeselectsButTwoFingersDoNeither()
	{
		Menu(true);
		Choose(0);
		Build("SelectStandardTurrett", "Node_10_3");
		Run("wait 0.1", "touch 100 100");
		Click("Node_10_3");
		Assert.True(Active("NodeUIPanel"));
		// With two fingers down, tapping neither deselects the selected turret nor selects the
		// empty tile.
		Run("touch 100 100 200 200");
		Click("Node_10_3");
		Click("Node_2_2");
		Assert.True(Active("NodeUIPanel"));
		// A finger moving from 100 to 80 between press and release counts as a drag, not a tap, so
		// the panel stays open.
		Run("touch 100 100", "send Node_2_2 OnMouseDown", "touch 80 100", "send Node_2_2 OnMouseUp");
		Assert.True(Active("NodeUIPanel"));
		// A still one-finger tap on an empty tile closes the panel.
		Run("touch 100 100");
		Click("Node_2_2");
		Run("untouch");
		Assert.False(Active("NodeUIPanel"));
	}
}
