// Unity's part: the three scenes and their prefabs, built in code as the editor's scene and prefab data
// would set them up (shared/SCENES.md). Art is blank: empty objects, plain materials and colours.
using Pathfinding;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each scene is built by a method that creates its objects and wires their fields together. One
/// object is often handed to several scripts, so changing one builder can affect scripts that share
/// it.
/// </summary>
public static class Scenes
{
	// The turret kinds, in the order MenuItemSelect numbers them, and their stats.
	public static readonly string[] Turrets = { "StandardTurret", "PoisonDart", "MissileLauncher", "FlameThrower", "LaserBeamer", "ElectricTurret", "MachineGun", "PlasmaGun" };
	/// <summary>
	/// Costs, UpgradeCosts, Ranges and FireRates are read by turret index, so each needs exactly
	/// one entry per name in Turrets, in the same order.
	/// </summary>
	static readonly int[] Costs = { 100, 150, 250, 200, 300, 250, 200, 350 };
	static readonly int[] UpgradeCosts = { 60, 100, 150, 120, 200, 150, 120, 250 };
	static readonly float[] Ranges = { 15, 15, 20, 10, 15, 12, 15, 15 };
	static readonly float[] FireRates = { 1, 1, 0.5f, 1, 1, 1, 5, 1 };
	/// <summary>
	/// Damages and Abilities are only text for the selection screen. The damage turrets really deal
	/// is set in TurretPrefab, and the two must be kept in step by hand.
	/// </summary>
	static readonly string[] Damages = { "50", "20 + 10 poison", "60 splash", "30/s + 5 burn", "30/s", "25 each", "15", "50 all around" };
	static readonly string[] Abilities = { "Fires bullets", "Poisons over time", "Missiles with splash damage", "Burns, with splash; ground only", "Damage over time and slow", "A bullet at every enemy in range", "Rapid fire", "Light flash damaging all around the target" };
	static readonly Color White = new Color(1, 1, 1, 1);

	/// <summary>
	/// Pairs each scene name with the method that builds it; the scenes are not built here.
	/// </summary>
	public static void Register()
	{
		SceneManager.Register("MainMenu", MainMenu);
		SceneManager.Register("MenuBuildSel", MenuBuildSel);
		SceneManager.Register("MainLevel", MainLevel);
	}

	/// <summary>
	/// The parent is set before SetActive, so an object made with active false starts hidden.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// The position is set after parenting, as a world position.
	/// </summary>
	static GameObject Obj(string name, Vector3 position, Transform parent = null)
	{
		GameObject g = Obj(name, parent);
		g.transform.position = position;
		return g;
	}

	/// <summary>
	/// Creates a new object holding one component and returns that component; its object is reached
	/// through gameObject.
	/// </summary>
	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Each scene builds its own fader with an Image to draw on. The curve rises linearly from 0 at
	/// time 0 to 1 at time 1.
	/// </summary>
	static SceneFader Fader()
	{
		SceneFader fader = Add<SceneFader>("SceneFader");
		fader.img = fader.gameObject.AddComponent<Image>();
		fader.curve = AnimationCurve.Linear(0, 0, 1, 1);
		return fader;
	}

	/// <summary>
	/// Children are named Waypoint0, Waypoint1 and so on, in the order given, which is the order of
	/// the route.
	/// </summary>
	static Transform Waypoints(params Vector3[] points)
	{
		Transform w = Add<Waypoints>("Waypoints").transform;
		for (int i = 0; i < points.Length; i++) Obj("Waypoint" + i, points[i], w);
		return w;
	}

	/// <summary>
	/// The graph is centred on center with 4-unit nodes, and layer 9 is its only obstacle layer.
	/// For MainLevel (centre (0,1,32), 15 by 11), node x runs from -28 to 28 and z from 12 to 52,
	/// matching the tile grid.
	/// </summary>
	static void Grid(Vector3 center, int width, int depth)
	{
		GridGraph grid = Add<AstarPath>("AStar").data.gridGraph;
		grid.center = center;
		grid.width = width;
		grid.depth = depth;
		grid.nodeSize = 4;
		grid.mask = 1 << 9;
	}

	/// <summary>
	/// Every enemy, in the menu or in the level, gets a HealthBar image as a child and a Seeker for
	/// finding its path.
	/// </summary>
	static Enemy EnemyObject(GameObject g, float speed, float health, int worth)
	{
		Enemy e = g.AddComponent<Enemy>();
		e.startSpeed = speed;
		e.startHealth = health;
		e.worth = worth;
		e.healthBar = Add<Image>("HealthBar", g.transform);
		g.AddComponent<Seeker>();
		return e;
	}

	static void MainMenu()
	{
		SceneFader fader = Fader();
		Add<MainMenu>("MainMenu").sceneFader = fader;
		Obj("MainCamera", new Vector3(0, 5, -30)).AddComponent<cameraRotate>();
		// A 7 by 7 grid of 4-unit nodes around the origin spans -12 to 12 in x and z, so the four
		// waypoints sit on its corners.
		Grid(new Vector3(0, 1, 0), 7, 7);
		Waypoints(new Vector3(12, 1, 12), new Vector3(-12, 1, 12), new Vector3(-12, 1, -12), new Vector3(12, 1, -12));
		// The two menu enemies start at opposite corners of the route. The one at x 12 is named
		// MenuEnemy1 and the other MenuEnemy2. Both are worth 0.
		foreach (Vector3 at in new[] { new Vector3(12, 1, -12), new Vector3(-12, 1, 12) })
		{
			GameObject enemy = Obj("MenuEnemy" + (at.x > 0 ? 1 : 2), at);
			EnemyObject(enemy, 6, 100, 0);
			enemy.AddComponent<MenuMovement>();
		}

		ModesUIButtonController modes = Add<ModesUIButtonController>("ModesController");
		modes.curSelectedMode = string.Empty;
		modes.normalColor = White;
		modes.pressedColor = new Color(0.5f, 0.8f, 1, 1);
		// The mode buttons are children of ModesPanel, so they show and hide with it. ModesPanel
		// and every mode and shop panel start inactive.
		modes.modesUI = Obj("ModesPanel", null, false);
		modes.timedButton = Add<Button>("TimedButton", modes.modesUI.transform);
		modes.survivalButton = Add<Button>("SurvivalButton", modes.modesUI.transform);
		modes.nightmareButton = Add<Button>("NightmareButton", modes.modesUI.transform);
		modes.duelButton = Add<Button>("DuelButton", modes.modesUI.transform);
		modes.timedModeGOs = Obj("TimedMode", null, false);
		modes.survivalModeGOs = Obj("SurvivalMode", null, false);
		modes.nightmareModeGOs = Obj("NightmareMode", null, false);
		modes.duelModeGOs = Obj("DuelMode", null, false);
		modes.shopGos = Obj("ShopPanel", null, false);
		SelectButton select = Add<SelectButton>("ModesButton");
		select.selectButton = select.gameObject.AddComponent<Button>();
		// SelectButton receives the same ModesPanel object as the controller, so both act on one
		// panel.
		select.modesUI = modes.modesUI;
	}

	static void MenuBuildSel()
	{
		SceneFader fader = Fader();
		TurretSelection selection = Add<TurretSelection>("TurretSelection");
		// One child per turret under TurretSelection, in Turrets order.
		foreach (string turret in Turrets) Obj(turret, selection.transform);
		selection.sceneFader = fader;
		selection.selectTurretText = Add<Text>("SelectTurretText");
		selection.cost = Add<Text>("CostText");
		selection.damage = Add<Text>("DamageText");
		selection.range = Add<Text>("RangeText");
		selection.upgradeCost = Add<Text>("UpgradeCostText");
		selection.ability = Add<Text>("AbilityText");
		// Each list gets one entry per turret in Turrets order, so index i means the same turret
		// in all of them: for index 2 the cost reads "$250" and the range "20". Every checkmark
		// starts hidden.
		for (int i = 0; i < Turrets.Length; i++)
		{
			selection.checkmarks.Add(Obj("Check" + i, null, false));
			selection.turretTextInfoCost.Add("$" + Costs[i]);
			selection.turretTextInfoDamage.Add(Damages[i]);
			selection.turretTextInfoRange.Add(Ranges[i].ToString());
			selection.turretTextInfoUpgradeCost.Add("$" + UpgradeCosts[i]);
			selection.turretTextInfoAbility.Add(Abilities[i]);
		}
		// StartGame starts hidden.
		selection.startGame = Obj("StartGame", null, false);
		Add<BuilderSelect>("BuilderSelect").sceneFader = fader;
	}

	/// <summary>
	/// Each call makes a new bullet prefab with its own new impact-effect prefab.
	/// </summary>
	static GameObject BulletPrefab(string name, float damage, float speed, float explosionRadius)
	{
		GameObject p = GameObject.Prefab(name);
		Bullet b = p.AddComponent<Bullet>();
		b.damage = damage;
		b.speed = speed;
		b.explosionRadius = explosionRadius;
		b.impactEffect = GameObject.Prefab("BulletImpact");
		return p;
	}

	// A turret as its kind's prefab sets it; the upgraded one reaches further, fires faster and hits harder.
	static GameObject TurretPrefab(int kind, bool upgraded)
	{
		// The upgraded prefab's name adds "Upgraded", as in "StandardTurretUpgraded".
		GameObject p = GameObject.Prefab(Turrets[kind] + (upgraded ? "Upgraded" : ""));
		Turret t = p.AddComponent<Turret>();
		// up scales fire rate and most damage by 1.5, while range grows by 1.2 only. An upgraded
		// MissileLauncher reaches 20 × 1.2 = 24, fires 0.5 × 1.5 = 0.75 times a second and hits
		// for 60 × 1.5 = 90.
		float up = upgraded ? 1.5f : 1;
		t.range = Ranges[kind] * (upgraded ? 1.2f : 1);
		t.fireRate = FireRates[kind] * up;
		t.audioSource = p.AddComponent<AudioSource>();
		t.partToRotate = Obj("PartToRotate", p.transform).transform;
		// FirePoint hangs 1.5 units above its parent PartToRotate, so it turns with the rotating
		// part.
		t.firePoint = Obj("FirePoint", new Vector3(0, 1.5f, 0), t.partToRotate).transform;
		switch (kind)
		{
			case 0: t.bulletPrefab = BulletPrefab("Bullet", 50 * up, 70, 0); break;
			// Upgrading a PoisonDart raises only the poison, 10 to 15; the dart's hit stays at 20.
			case 1: t.bulletPrefab = BulletPrefab("Dart", 20, 70, 0); t.usePoison = true; t.poisonDot = 10 * up; break;
			case 2: t.bulletPrefab = BulletPrefab("Missile", 60 * up, 30, 6); break;
			case 3:
				t.useFlame = true;
				t.isGroundOnly = true;
				// Flame radius 5 and burn 5 are the same for both levels; only the damage over
				// time goes from 30 to 45.
				t.flameDamageOverTime = 30 * up;
				t.flameRadius = 5;
				t.burnAmount = 5;
				t.flameEffects = Obj("FlameEffects", p.transform, false);
				break;
			case 4:
				t.useLaser = true;
				// The int cast truncates: upgraded laser damage is (int)45.0 = 45.
				t.damageOverTime = (int)(30 * up);
				t.lineRenderer = p.AddComponent<LineRenderer>();
				t.lineRenderer.enabled = false;
				t.impactEffect = Add<ParticleSystem>("ImpactEffect", p.transform);
				t.impactLight = Add<Light>("ImpactLight", p.transform);
				t.impactLight.enabled = false;
				break;
			case 5: t.attackAllInRange = true; t.bulletPrefab = BulletPrefab("ElectricBolt", 25 * up, 70, 0); break;
			case 6: t.bulletPrefab = BulletPrefab("MachineGunBullet", 15 * up, 70, 0); break;
			case 7:
				t.useLightFlash = true;
				// Upgraded, the flash deals (int)(50 × 1.5) = 75 in a radius of 8.
				t.lightDamage = (int)(50 * up);
				t.explosiveRadius = 8;
				t.lightFlash = Obj("LightFlash", p.transform, false);
				t.lightEffect = GameObject.Prefab("LightEffect");
				break;
		}
		return p;
	}

	static GameObject EnemyPrefab(string name, float height, float speed, float health, int worth, bool air, bool boss)
	{
		// Every enemy prefab is tagged Enemy. height becomes its y position, so the flier spawns 6
		// units up and the ground units 1 unit up. The collider is a 2-unit box.
		GameObject p = GameObject.Prefab(name);
		p.tag = "Enemy";
		p.transform.position = new Vector3(0, height, 0);
		Enemy e = EnemyObject(p, speed, health, worth);
		e.isAirUnit = air;
		e.isBoss = boss;
		e.deathEffect = GameObject.Prefab("DeathEffect");
		e.burnEffect = GameObject.Prefab("BurnEffect");
		e.poisonEffect = GameObject.Prefab("PoisonEffect");
		p.AddComponent<EnemyMovement>();
		p.AddComponent<Collider>().size = new Vector3(2, 2, 2);
		return p;
	}

	static Wave Wave(GameObject enemy, int count, float rate)
	{
		// The wave copies its name and air and boss flags from the enemy prefab, so wave data
		// always matches the enemy it spawns.
		Enemy e = enemy.GetComponent<Enemy>();
		return new Wave { enemy = enemy, count = count, rate = rate, enemyName = enemy.name, isAir = e.isAirUnit, isBoss = e.isBoss };
	}

	static void MainLevel()
	{
		SceneFader fader = Fader();
		Add<EventSystem>("EventSystem");
		// This grid's nodes line up with the 15 by 11 tiles built below.
		Grid(new Vector3(0, 1, 32), 15, 11);

		// This one material is shared by every tile and is also handed to the pause menu as
		// grassBorder.
		Material grassBorder = new Material { name = "grassborder", color = new Color(0.4f, 0.7f, 0.3f, 1) };
		PathNodes nodes = Add<PathNodes>("Nodes");
		for (int c = 0; c < 15; c++)
			for (int r = 0; r < 11; r++)
			{
				// Tile c, r sits at x -28 + 4c and z 12 + 4r, named Node_c_r. Its layer is 8, not
				// the graph's obstacle layer 9, so tiles do not block paths.
				GameObject tile = Obj("Node_" + c + "_" + r, new Vector3(-28 + 4 * c, 0, 12 + 4 * r), nodes.transform);
				tile.layer = 8;
				Node node = tile.AddComponent<Node>();
				node.hoverColor = new Color(0.6f, 1, 0.6f, 1);
				node.adjHoverColor = new Color(0.8f, 0.9f, 0.6f, 1);
				node.notEnoughMoneyColor = new Color(1, 0.3f, 0.3f, 1);
				node.positionOffset = new Vector3(0, 0.5f, 0);
				tile.AddComponent<Renderer>().material = grassBorder;
				tile.AddComponent<Collider>().size = new Vector3(4, 1, 4);
			}

		// The spawn is at (28, 1, 12), the same x and z as tile Node_14_0, and the last waypoint
		// (-28, 1, 52) matches Node_0_10 at the opposite corner.
		Transform spawn = Obj("Spawn", new Vector3(28, 1, 12)).transform;
		Waypoints(new Vector3(20, 1, 20), new Vector3(-20, 1, 20), new Vector3(-20, 1, 32), new Vector3(20, 1, 32), new Vector3(20, 1, 44), new Vector3(-20, 1, 44), new Vector3(-28, 1, 52));

		AudioMaster audio = Add<AudioMaster>("AudioMaster");
		audio.audioMasterGo = audio.gameObject;
		audio.buildAudio = Add<AudioSource>("BuildSound", audio.transform);
		audio.upgradeAudio = Add<AudioSource>("UpgradeSound", audio.transform);
		audio.sellAudio = Add<AudioSource>("SellSound", audio.transform);
		audio.gameOver = Add<AudioSource>("GameOverSound", audio.transform);
		audio.gameStart = Add<AudioSource>("GameStartSound", audio.transform);
		audio.buttonSound = Add<AudioSource>("ButtonSound", audio.transform);

		// EnemyPath starts at the spawn point, with a Seeker and a line that has no points. It is
		// shared by BuildManager and WaveSpawner.
		GameObject enemyPath = Obj("EnemyPath", spawn.position);
		LinePath linePath = enemyPath.AddComponent<LinePath>();
		enemyPath.AddComponent<Seeker>();
		linePath.an = enemyPath.AddComponent<LineRenderer>();
		linePath.an.positionCount = 0;

		// TopMenu is handed to both GameManager and PauseMenu.
		GameObject topMenu = Obj("TopMenu");
		Text money = Add<Text>("MoneyText", topMenu.transform);
		money.gameObject.AddComponent<MoneyUI>().moneyText = money;
		Text lives = Add<Text>("LivesText", topMenu.transform);
		lives.gameObject.AddComponent<LivesUI>().livesText = lives;
		Text waves = Add<Text>("WavesText", topMenu.transform);
		waves.gameObject.AddComponent<WavesInfo>().wavesText = waves;
		Text console = Add<Text>("ConsoleText");
		GameObject buildPhase = Obj("BuildPhase");
		// WaveInfo starts hidden and is shared by WaveSpawner and PauseMenu.
		GameObject waveInfo = Obj("WaveInfo", null, false);

		// CancelDrag starts hidden and is shared by Shop and BuildManager.
		GameObject cancelDrag = Obj("CancelDrag", null, false);
		Shop shop = Add<Shop>("Shop");
		shop.cancelDrag = cancelDrag;
		MenuItemSelect items = shop.gameObject.AddComponent<MenuItemSelect>();
		TurretBlueprint[] blueprints = new TurretBlueprint[Turrets.Length];
		GameObject[] shopItems = new GameObject[Turrets.Length];
		// Each turret kind gets a blueprint with fresh normal and upgraded prefabs and its costs,
		// plus a hidden shop item under Shop.
		for (int i = 0; i < Turrets.Length; i++)
		{
			blueprints[i] = new TurretBlueprint { prefab = TurretPrefab(i, false), upgradedPrefab = TurretPrefab(i, true), cost = Costs[i], upgradeCost = UpgradeCosts[i] };
			shopItems[i] = Obj(Turrets[i] + "Item", shop.transform, false);
		}
		// Each field takes index i in Turrets order; reordering Turrets without changing these
		// lines would mismatch kinds.
		shop.standardTurret = blueprints[0]; items.standardTurret = shopItems[0];
		shop.poisonDart = blueprints[1]; items.poisonDart = shopItems[1];
		shop.missileLauncher = blueprints[2]; items.missileLauncher = shopItems[2];
		shop.flameThrower = blueprints[3]; items.flameThrower = shopItems[3];
		shop.laserBeamer = blueprints[4]; items.laserBeamer = shopItems[4];
		shop.electricTurret = blueprints[5]; items.electricTurret = shopItems[5];
		shop.machineGun = blueprints[6]; items.machineGun = shopItems[6];
		shop.plasmaGun = blueprints[7]; items.plasmaGun = shopItems[7];

		NodeUI nodeUI = Add<NodeUI>("NodeUI");
		nodeUI.ui = Obj("NodeUIPanel", nodeUI.transform, false);
		nodeUI.upgradeCost = Add<Text>("UpgradeCostText", nodeUI.ui.transform);
		nodeUI.upgradeButton = Add<Button>("UpgradeButton", nodeUI.ui.transform);
		nodeUI.sellAmount = Add<Text>("SellAmountText", nodeUI.ui.transform);
		TurretDamageInfo damageInfo = Add<TurretDamageInfo>("TurretDamageInfo");
		damageInfo.ui = Obj("TurretDamagePanel", damageInfo.transform, false);
		damageInfo.selectedTurretDamageText = Add<Text>("TurretDamageText", damageInfo.ui.transform);

		// BuildManager, GameManager, PlayerStats and WaveSpawner all sit on the one GameMaster
		// object.
		GameObject master = Obj("GameMaster");
		BuildManager build = master.AddComponent<BuildManager>();
		build.line = master.AddComponent<LineRenderer>();
		build.line.enabled = false;
		build.buildEffect = GameObject.Prefab("BuildEffect");
		build.sellEffect = GameObject.Prefab("SellEffect");
		build.nodeUI = nodeUI;
		build.turretDamageInfo = damageInfo;
		// ConsoleText receives build errors and is also handed to PauseMenu.
		build.errorText = console;
		build.Shop = shop.gameObject;
		build.cancelDragUI = cancelDrag;
		build.EnemyPath = enemyPath;
		GameObject gameOverUI = Obj("GameOver", null, false);
		GameManager manager = master.AddComponent<GameManager>();
		manager.gameOverUI = gameOverUI;
		manager.topMenu = topMenu;
		manager.buildPhase = buildPhase;
		master.AddComponent<PlayerStats>();
		WaveSpawner spawner = master.AddComponent<WaveSpawner>();
		// Waves run in array order: five walkers, four fliers, then one boss, each spawning at
		// rate 1.
		spawner.waves = new[]
		{
			Wave(EnemyPrefab("Walker", 1, 10, 100, 50, false, false), 5, 1),
			Wave(EnemyPrefab("Flier", 6, 12, 80, 60, true, false), 4, 1),
			Wave(EnemyPrefab("Boss", 1, 5, 1500, 300, false, true), 1, 1),
		};
		spawner.spawnPoint = spawn;
		spawner.waveCountdownText = Add<Text>("CountdownText", buildPhase.transform);
		spawner.StartWaveButton = Obj("StartWave", buildPhase.transform);
		spawner.StartWaveBorder = Obj("StartWaveBorder", buildPhase.transform);
		spawner.buildPhase = buildPhase;
		spawner.waveInfoGO = waveInfo;
		spawner.waveNumber = Add<Text>("WaveNumberText", waveInfo.transform);
		spawner.waveInfo = Add<Text>("WaveInfoText", waveInfo.transform);
		spawner.shop = shop.gameObject;
		spawner.enemyPath = enemyPath;

		// GameOver sits on the GameOver object, which starts inactive and is held by GameManager
		// as its game-over UI.
		GameOver gameOver = gameOverUI.AddComponent<GameOver>();
		gameOver.roundsText = Add<Text>("RoundsText", gameOverUI.transform);
		gameOver.sceneFader = fader;

		PauseMenu pause = Add<PauseMenu>("PauseMenu");
		pause.ui = Obj("PausePanel", pause.transform, false);
		pause.topMenu = topMenu;
		pause.sceneFader = fader;
		// The three toggles are children of PausePanel, which starts hidden.
		pause.disableGridCB = Add<Toggle>("GridToggle", pause.ui.transform);
		pause.consoleTextRightToggle = Add<Toggle>("ConsoleRightToggle", pause.ui.transform);
		pause.audioToggle = Add<Toggle>("SoundToggle", pause.ui.transform);
		pause.path = new Material { name = "Path" };
		pause.pathBorder = new Material { name = "PathBorder" };
		pause.grassBorder = grassBorder;
		pause.groundBorder = new Material { name = "GroundBorder", color = new Color(0.5f, 0.4f, 0.3f, 1) };
		pause.waveInfoGO = waveInfo;
		pause.ConsoleText = console;
		pause.audioMasterGO = audio.gameObject;

		Obj("MainCamera", new Vector3(0, 40, 30)).AddComponent<CameraController>();
	}
}
