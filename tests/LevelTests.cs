/*
 * Checks building, refusing, selecting, upgrading and selling turrets, the path preview, the
 * countdown, waves and bosses in the main level. Tiles are named Node_i_j and sit at x = 4i − 28,
 * z = 4j + 12; Node_5_3, for one, is at (-8, 24). Walkable asks the grid graph whether the node
 * nearest a point can be walked, which is how blocked tiles show up in the path search.
 */
using System.Linq;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class LevelTests
{
	static bool Walkable(float x, float z) { return AstarPath.active.GetNearest(new Vector3(x, 1, z)).node.walkable; }

	[Fact]
	public void TheShopHoldsExactlyTheChosenTurrets()
	{
		Level(1, 4, 7);
		// Level's arguments are indices into Scenes.Turrets; only the shop items for those three
		// are active.
		Assert.Equal(new[] { "PoisonDartItem", "LaserBeamerItem", "PlasmaGunItem" }, Scenes.Turrets.Select(t => t + "Item").Where(Active));
	}

	[Fact]
	public void DraggingATurretOntoATileBuildsItAndPaysForIt()
	{
		Level(0);
		Run("send Shop SelectStandardTurrett");
		// The shop shrinks to zero while a turret is dragged and comes back to full size
		// afterwards.
		Assert.Equal(Vector3.zero, Obj("Shop").transform.localScale);
		Assert.True(Active("CancelDrag"));
		Run("send Node_5_3 OnMouseEnter", "wait 0.1");
		Node hovered = Get<Node>("Node_5_3");
		Color grass = Get<PauseMenu>("PauseMenu").grassBorder.color;
		Assert.Equal(hovered.hoverColor, Get<Renderer>("Node_5_3").material.color);
		// Hovering Node_5_3 tints every tile in its column (Node_5_9) and row (Node_12_3); the
		// diagonal Node_6_4 stays grass.
		Assert.Equal(hovered.adjHoverColor, Get<Renderer>("Node_5_9").material.color);
		Assert.Equal(hovered.adjHoverColor, Get<Renderer>("Node_12_3").material.color);
		Assert.Equal(grass, Get<Renderer>("Node_6_4").material.color);
		string output = Run("send GameMaster BuildNodeEndDrag", "send Node_5_3 OnMouseExit", "wait 0.1");
		Assert.Contains("play BuildSound", output);
		Assert.Equal(300, PlayerStats.Money);
		// Node_5_3 maps to x = 4·5 − 28 = −8 and z = 4·3 + 12 = 24, with the turret at height 0.5.
		Assert.Equal(new Vector3(-8, 0.5f, 24), Obj("StandardTurret(Clone)").transform.position);
		Assert.Equal(Vector3.one, Obj("Shop").transform.localScale);
		Assert.False(Active("CancelDrag"));
		Assert.Equal(grass, Get<Renderer>("Node_5_9").material.color);
	}

	[Fact]
	public void BuildingIsRefusedWithoutTheMoneyOrOnAnOccupiedTile()
	{
		Level(0, 4);
		Build("SelectLaserBeamer", "Node_5_3");
		Build("SelectStandardTurrett", "Node_5_3");
		Assert.EndsWith("<color=red>There is already a turret placed there!\n</color>", Text("ConsoleText"));
		// $400 less 300 for the laser beamer leaves 100; the refused standard turret costs
		// nothing.
		Assert.Equal(100, PlayerStats.Money);
		Build("SelectStandardTurrett", "Node_6_3");
		Run("send Shop SelectStandardTurrett");
		Assert.EndsWith("<color=red>Not Enough Money to build that!\n</color>", Text("ConsoleText"));
		// With no money, selecting does not start a drag, so ending one over Node_7_3 builds
		// nothing.
		Assert.Equal(Vector3.one, Obj("Shop").transform.localScale);
		Run("send Node_7_3 OnMouseEnter", "send GameMaster BuildNodeEndDrag", "wait 0.1");
		Assert.Equal(new[] { "LaserBeamer(Clone)", "StandardTurret(Clone)" }, All<Turret>().Select(t => t.gameObject.name));
		Assert.Equal(0, PlayerStats.Money);
	}

	[Fact]
	public void ATurretThatWouldBlockThePathIsRefusedAndTheTileFreed()
	{
		Level(0);
		Build("SelectStandardTurrett", "Node_13_0");
		// Node_13_0 (24, 12) and Node_14_1 (28, 16) together would cut the route, so the second is
		// refused; likewise Node_0_9 after Node_1_10.
		Build("SelectStandardTurrett", "Node_14_1");
		Assert.EndsWith("<color=red>Can't Build There! A Path is being blocked!\n</color>", Text("ConsoleText"));
		Build("SelectStandardTurrett", "Node_1_10");
		Build("SelectStandardTurrett", "Node_0_9");
		Assert.EndsWith("<color=red>Can't Build There! A Path is being blocked!\n</color>", Text("ConsoleText"));
		Run("wait 0.1");
		Assert.Equal(2, Count("StandardTurret(Clone)"));
		Assert.Equal(200, PlayerStats.Money);
		// The refused tile is back on layer 8, the same layer a sold tile returns to.
		Assert.Equal(8, Obj("Node_14_1").layer);
		// The refused tiles stay walkable and the built ones, (24, 12) and (-24, 52), do not.
		Assert.True(Walkable(28, 16) && Walkable(-28, 48));
		Assert.False(Walkable(24, 12) || Walkable(-24, 52));
	}

	[Fact]
	public void SelectingABuiltTurretShowsItsCostsDamageAndRange()
	{
		Level(0);
		Build("SelectStandardTurrett", "Node_10_3");
		Run("wait 0.1");
		Click("Node_10_3");
		LineRenderer circle = Get<LineRenderer>("GameMaster");
		Assert.True(Active("NodeUIPanel") && Active("TurretDamagePanel") && circle.enabled);
		// Sell amount $50 is half the $100 cost; no damage has been dealt yet.
		Assert.Equal(new[] { "$60", "$50", "Turret Damage: 0" }, new[] { "UpgradeCostText", "SellAmountText", "TurretDamageText" }.Select(Text));
		Assert.Equal(51, circle.positionCount);
		// A 51-point circle of radius 15 round the turret at (12, 24), drawn at height 1.5.
		Assert.All(Enumerable.Range(0, 51), i => Assert.Equal(15, Vector3.Distance(circle.GetPosition(i), new Vector3(12, 1.5f, 24)), 3));
		Click("Node_10_3");
		Assert.False(Active("NodeUIPanel") || Active("TurretDamagePanel") || circle.enabled);
		// Clicking another, empty tile closes the panel too.
		Click("Node_10_3");
		Click("Node_2_2");
		Assert.False(Active("NodeUIPanel") || Active("TurretDamagePanel") || circle.enabled);
	}

	[Fact]
	public void UpgradingReplacesTheTurretOnceAndNeedsTheMoney()
	{
		Level(0);
		Build("SelectStandardTurrett", "Node_10_3");
		Run("wait 0.1");
		Click("Node_10_3");
		Run("send NodeUI Upgrade", "wait 0.1");
		// 300 − 60 for the upgrade.
		Assert.Equal(240, PlayerStats.Money);
		Assert.Equal(0, Count("StandardTurret(Clone)"));
		Assert.Equal(new Vector3(12, 0.5f, 24), Obj("StandardTurretUpgraded(Clone)").transform.position);
		Assert.EndsWith("Building Upgraded!\n</color>", Text("ConsoleText"));
		Click("Node_10_3");
		Assert.Equal("MAXED", Text("UpgradeCostText"));
		Assert.False(Get<Button>("UpgradeButton").interactable);
		Build("SelectStandardTurrett", "Node_10_5");
		// Two more turrets take the money to 240 − 200 = 40, short of the $60 upgrade.
		Build("SelectStandardTurrett", "Node_10_7");
		Click("Node_10_5");
		Run("send NodeUI Upgrade", "wait 0.1");
		Assert.EndsWith("Not Enough Money to Upgrade!\n</color>", Text("ConsoleText"));
		Assert.Equal(40, PlayerStats.Money);
		Assert.Equal(2, Count("StandardTurret(Clone)"));
	}

	[Fact]
	public void SellingRefundsHalfTheCostAndFreesTheTile()
	{
		Level(0);
		Build("SelectStandardTurrett", "Node_10_3");
		Run("wait 0.1");
		Assert.False(Walkable(12, 24));
		Click("Node_10_3");
		Run("send NodeUI Sell", "wait 0.1");
		Assert.Equal(350, PlayerStats.Money);
		Assert.Equal(0, Count("StandardTurret(Clone)"));
		Assert.Equal(8, Obj("Node_10_3").layer);
		Assert.True(Walkable(12, 24));
		Build("SelectStandardTurrett", "Node_10_3");
		// Refunded to 350, then 100 spent again.
		Assert.Equal(250, PlayerStats.Money);
	}

	[Fact]
	public void TheBuildPhasePreviewsThePathAndStartWaveSendsTheWave()
	{
		Level(0);
		Assert.InRange(float.Parse(Text("CountdownText")), 27, 28);
		LineRenderer preview = Get<LineRenderer>("EnemyPath");
		Run("wait 3");
		// The preview's last point, (-28, 52), is Node_0_10; point 2 is some tile on the current
		// route.
		Vector3 end = preview.GetPosition(preview.positionCount - 1), onPath = preview.GetPosition(2);
		Assert.Equal(new Vector3(-28, 1, 52), end);
		// Inverts the tile mapping, i = (x + 28) / 4 and j = (z − 12) / 4, to build on that route.
		Build("SelectStandardTurrett", "Node_" + (onPath.x + 28) / 4 + "_" + (onPath.z - 12) / 4);
		LinePath drawer = Get<LinePath>("EnemyPath");
		Until(() => drawer.path != null && drawer.currentWaypoint == drawer.path.vectorPath.Count, 1);
		drawer.Update(); drawer.Update(); drawer.Update(); // frames in which the next segment is still being computed
		Run("wait 3");
		Vector3[] redrawn = Enumerable.Range(0, preview.positionCount).Select(preview.GetPosition).ToArray();
		// The redrawn route avoids the new turret, ends at the same point and still passes
		// waypoint 1.
		Assert.DoesNotContain(onPath, redrawn);
		Assert.Equal(end, redrawn.Last());
		Assert.Contains(Waypoints.points[1].position, redrawn);
		string output = Run("send GameMaster SkipCountDown", "wait 2.5");
		Assert.Contains("play GameStartSound", output);
		// Every walker sent so far is either alive or has paid 50, so three have been sent in 2.5
		// s.
		Assert.Equal(3, WaveSpawner.EnemiesAlive + (PlayerStats.Money - 300) / 50);
		Assert.False(Active("EnemyPath") || Active("Shop") || Active("BuildPhase"));
		Assert.Equal("WAVE 1", Text("WaveNumberText"));
		Assert.Equal("<color=cyan>WAVE 1\n</color><color=cyan>Walker\n</color><color=cyan>\n</color>", Text("ConsoleText"));
		Run("wait 1");
		Assert.False(Active("WaveInfo"));
	}

	[Fact]
	public void TheCountdownStartsTheWaveAndIsShorterAfterIt()
	{
		Level();
		// The first countdown runs out between 27.5 and 28 s.
		Run("wait 27.5");
		Assert.True(Active("BuildPhase"));
		Run("wait 0.5");
		Assert.False(Active("BuildPhase"));
		Assert.Equal(1, PlayerStats.Rounds);
		Until(() => Active("BuildPhase"), 60);
		Run("wait 0.02");
		// The countdown after a wave starts at about 5.5 s, so 5.6 s later round two has begun.
		Assert.InRange(float.Parse(Text("CountdownText")), 5.4f, 5.5f);
		Run("wait 5.6");
		Assert.Equal(2, PlayerStats.Rounds);
	}

	[Fact]
	public void ABossCostsThreeLivesAndTheWavesStartOverWithMoreHealth()
	{
		Level();
		for (int wave = 1; wave <= 3; wave++)
		{
			Run("send GameMaster SkipCountDown", "wait 0.1");
			Until(() => Active("BuildPhase"), 90);
		}
		// The three waves cost 5, 4 and 3 lives, the last a boss counted as three.
		Assert.Equal(20 - 5 - 4 - 3, PlayerStats.Lives);
		Assert.EndsWith("<color=red>3 Lives Lost (Boss)\n</color>", Text("ConsoleText"));
		Run("send GameMaster SkipCountDown", "wait 0.1");
		Assert.Equal("WAVE 4", Text("WaveNumberText"));
		Assert.Equal(100 * 376, Get<Enemy>("Walker(Clone)").health);
	}

	[Fact]
	public void EnemiesWalkRoundTurretsAndCostALifeAtTheEnd()
	{
		Level(0);
		Build("SelectStandardTurrett", "Node_13_1");
		Run("send GameMaster SkipCountDown", "wait 0.1");
		bool steppedOnTurret = false, lifeLostLine = false;
		Until(() =>
		{
			// Records any moment a walker stands within 2 units of the turret at (24, 16).
			steppedOnTurret |= All<Enemy>().Any(e => Mathf.Abs(e.transform.position.x - 24) < 2 && Mathf.Abs(e.transform.position.z - 16) < 2);
			lifeLostLine |= Text("ConsoleText").Contains("<color=red>1 Life Lost\n</color>");
			return Active("BuildPhase");
		}, 60);
		Assert.False(steppedOnTurret);
		Assert.True(lifeLostLine);
		Assert.InRange(PlayerStats.Lives, 15, 19);
		// Each of wave one's five walkers either cost a life or paid 50.
		Assert.Equal(5, 20 - PlayerStats.Lives + (PlayerStats.Money - 300) / 50);
	}
}
