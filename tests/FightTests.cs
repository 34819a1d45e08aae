/*
 * Checks each turret kind's damage against enemies spawned beside it: plain shots, missile splash,
 * laser slowing, burning, poison, electric bolts, plasma flashes, and fliers that ground-only
 * turrets ignore. Fight loads a level offering the one turret kind, builds it on Node_12_0 and
 * spawns enemies straight from the wave spawner, bypassing the countdown. The cases then wait with
 * Until and compare enemy health, money and effect counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class FightTests
{
	// A turret of that kind beside the spawn, and enemies sent from the spawn as the wave spawner sends them.
	static Enemy[] Fight(int kind, string select, int count)
	{
		Level(kind);
		Build(select, "Node_12_0");
		WaveSpawner spawner = Get<WaveSpawner>("GameMaster");
		// Each enemy is the first wave's kind; the 0.02 s wait lets them appear before All
		// collects them.
		for (int i = 0; i < count; i++) spawner.SpawnEnemy(spawner.waves[0].enemy);
		Run("wait 0.02");
		return All<Enemy>();
	}

	[Fact]
	public void ATurretShootsAnEnemyDeadWhichPaysItsWorth()
	{
		Enemy walker = Fight(0, "SelectStandardTurrett", 1)[0];
		Until(() => walker == null, 5);
		Assert.True(walker == null);
		Assert.Equal(0, WaveSpawner.EnemiesAlive);
		// $400 less the 100 the turret cost, plus the 50 the walker pays when killed.
		Assert.Equal(300 + 50, PlayerStats.Money);
		// The turret's running damage total equals the walker's whole 100 health.
		Assert.Equal(100, Get<Turret>("StandardTurret(Clone)").turretTotalDamage);
	}

	[Fact]
	public void AMissileDamagesEveryEnemyWithinItsBlast()
	{
		Enemy[] walkers = Fight(2, "SelectMissileLauncher", 2);
		Until(() => walkers[0].health < 100, 5);
		// The 60 splash damage listed for the missile launcher takes both walkers from 100 to 40.
		Assert.Equal(new[] { 40f, 40f }, walkers.Select(e => e.health));
	}

	[Fact]
	public void ALaserDamagesOverTimeAndSlows()
	{
		Enemy walker = Fight(4, "SelectLaserBeamer", 1)[0];
		Until(() => walker.health < 100, 2);
		float health = walker.health, walked = 0;
		// 50 frames of 0.02 s make one second, over which the laser should take 30 health and let
		// the walker cover half its start speed.
		for (int frame = 0; frame < 50; frame++)
		{
			Vector3 from = walker.transform.position;
			Run("wait 0.02");
			walked += Vector3.Distance(from, walker.transform.position);
		}
		Assert.Equal(health - 30, walker.health, 2);
		Assert.Equal(walker.startSpeed / 2, walked, 1);
		Assert.True(Get<LineRenderer>("LaserBeamer(Clone)").enabled);
	}

	[Fact]
	public void FlamesBurnTheTargetAndThoseAroundIt()
	{
		Enemy[] walkers = Fight(3, "SelectFlamethrower", 2);
		Until(() => walkers[0].isBurned, 2);
		Assert.True(Active("FlameEffects"));
		Assert.All(walkers, e => Assert.True(e.isBurned && e.health < 100));
		// Burn effects are not yet shown when burning starts, and then appear once for each
		// burning enemy.
		Assert.Equal(0, Count("BurnEffect(Clone)"));
		Until(() => Count("BurnEffect(Clone)") > 0, 2);
		Assert.Equal(2, Count("BurnEffect(Clone)"));
	}

	[Fact]
	public void APoisonDartPoisonsOverTime()
	{
		Enemy walker = Fight(1, "SelectPoisonDart", 1)[0];
		Until(() => (100 - walker.health) % 20 == 10, 5);
		Assert.Equal(10, (100 - walker.health) % 20);
		Assert.True(walker.isPoisoned);
		Assert.Equal(1, Count("PoisonEffect(Clone)"));
	}

	[Fact]
	public void PoisonStillHurtsOnceAnotherEnemyHasReachedTheEnd()
	{
		Enemy[] walkers = Fight(1, "SelectPoisonDart", 2);
		// The second walker is made to finish its path at once; the first must go on taking
		// poison.
		walkers[1].GetComponent<EnemyMovement>().EndPath();
		Until(() => (100 - walkers[0].health) % 20 == 10, 5);
		Assert.Equal(10, (100 - walkers[0].health) % 20);
	}

	[Fact]
	public void AnElectricTurretShootsEveryEnemyInRange()
	{
		Fight(5, "SelectElectricTurret", 2);
		Until(() => Count("ElectricBolt(Clone)") > 0, 2);
		// One bolt for each enemy in range.
		Assert.Equal(2, Count("ElectricBolt(Clone)"));
	}

	[Fact]
	public void APlasmaFlashDamagesAllAroundTheTarget()
	{
		Enemy[] walkers = Fight(7, "SelectPlasmaGun", 2);
		Until(() => Active("LightFlash"), 2);
		// Both walkers drop from 100 to 50, with three light effects alive at once.
		Assert.Equal(new[] { 50f, 50f }, walkers.Select(e => e.health));
		Assert.Equal(3, Count("LightEffect(Clone)"));
		Run("wait 0.5");
		Assert.False(Active("LightFlash"));
	}

	[Fact]
	public void FliersPassOverTurretsThatShootOnlyTheGround()
	{
		Level(3);
		Build("SelectFlamethrower", "Node_12_0");
		Run("send GameMaster SkipCountDown", "wait 0.1");
		// Wave one runs to its end before the second wave, the fliers, is sent.
		Until(() => Active("BuildPhase"), 60);
		int lives = PlayerStats.Lives;
		float damage = Get<Turret>("FlameThrower(Clone)").turretTotalDamage;
		Run("send GameMaster SkipCountDown", "wait 0.1");
		Assert.True(AstarPath.active.GetNearest(new Vector3(20, 6, 12)).node.walkable);
		bool flames = false;
		// flames records whether the flame effect was ever active at any point during the wave,
		// not just at its end.
		Until(() => (flames |= Active("FlameEffects")) || Active("BuildPhase"), 60);
		Assert.False(flames);
		// All four fliers pass and each costs a life, while the flamethrower's damage total does
		// not change.
		Assert.Equal(lives - 4, PlayerStats.Lives);
		Assert.Equal(damage, Get<Turret>("FlameThrower(Clone)").turretTotalDamage);
		Assert.False(AstarPath.active.GetNearest(new Vector3(20, 1, 12)).node.walkable);
	}
}
