/*
 * Runs the tower-defence loop: once no enemies remain and spawning has finished, it opens a build
 * phase with the shop and path preview, counts down, then starts a coroutine that spawns the
 * current wave. The static EnemiesAlive count, raised per spawn here, and the allEnemiesCreated
 * flag gate Update, so a new wave can only begin after both settle. Before each phase the A* grid
 * is recentred and rescanned around the path nodes. Waves loop, and each full cycle raises a
 * shared health multiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WaveSpawner : MonoBehaviour
{
	public Transform enemyPrefab;
	public float timeBetweenWaves = 5.5f;
	/// <summary>
	/// Shared across instances; Update waits for this to fall back to zero.
	/// </summary>
	public static int EnemiesAlive;
	public Wave[] waves;
	public BuildManager buildManager;
	public Text waveInfo, waveNumber;
	public GameObject waveInfoGO, buildPhase;
	public static float healthMultiplier = 1;
	
	/// <summary>
	/// Only used if buildPhase starts active; otherwise the first build phase overwrites it with
	/// timeBetweenWaves.
	/// </summary>
	private float countDown = 28.0f;
	private int waveIndex;
	public Transform spawnPoint;
	/// <summary>
	/// Starts true so the first frame enters the build phase.
	/// </summary>
	private bool allEnemiesCreated = true;
	public GameObject shop, StartWaveButton, StartWaveBorder, enemyPath;
	public AudioMaster audioMaster;
	public Text waveCountdownText;
	
	public virtual void Start () {
		this.buildManager = BuildManager.instance;
		this.audioMaster = AudioMaster.instance;
	}

	public virtual void Update() {
		// Blocks every branch while enemies live or the spawn coroutine is still running.
		if (EnemiesAlive > 0 || !this.allEnemiesCreated) return;

		//Set up build phase
		if (this.allEnemiesCreated && !this.buildPhase.activeSelf && !GameManager.GameIsOver) {
			this.buildPhase.SetActive(true);
			AstarPath.active.data.gridGraph.center = new Vector3(0, 1, 32);
			AstarPath.active.data.gridGraph.UpdateSizeFromWidthDepth();
			for (var i = 0; i < PathNodes.nodes.Length-1; i++) {
				AstarPath.active.UpdateGraphs(PathNodes.nodes[i].gameObject.GetComponent<Collider>().bounds);
			}
			this.enemyPath.GetComponent<LinePath>().ClearPath();
			this.StartWaveButton.SetActive(true);
			this.StartWaveBorder.SetActive(true);
			this.shop.SetActive(true);
			this.enemyPath.SetActive(true);
			this.countDown = this.timeBetweenWaves;
		}
		//Go to next wave
		else if (this.countDown <= 0f) {
			this.audioMaster.PlayGameStart();
			this.buildPhase.SetActive(false);
			this.StartWaveButton.SetActive(false);
			this.StartWaveBorder.SetActive(false);
			// Cleared before the coroutine starts so Update stops re-entering this branch next
			// frame.
			this.allEnemiesCreated = false;
			this.shop.SetActive(false);
			this.enemyPath.SetActive(false);
			this.buildManager.DeselectTurret();
			StartCoroutine(this.SpawnWave());
		//Countdown
		} else  {
			this.countDown -= Time.deltaTime;
			// Keeps the timer non-negative so SkipCountDown and the countdown text stay at or
			// above zero.
			this.countDown = Mathf.Clamp(this.countDown, 0f, Mathf.Infinity);
			// For example, 5.5 displays as 05.50.
			this.waveCountdownText.text=string.Format("{0:00.00}", this.countDown);
		}
	}

	public virtual IEnumerator SpawnWave() {
		//Next wave
		if (this.waveIndex == this.waves.Length) {
			this.waveIndex = 0;
			WaveSpawner.healthMultiplier += 375;
		}
		PlayerStats.Rounds++;
		
		var wave = this.waves[this.waveIndex];
		//Update Nav Graph
		AstarPath.active.data.gridGraph.center = new Vector3(0, wave.enemy.transform.position.y, 32);
		AstarPath.active.data.gridGraph.UpdateSizeFromWidthDepth();
		for (var i = 0; i < PathNodes.nodes.Length-1; i++) {
			AstarPath.active.UpdateGraphs(PathNodes.nodes[i].gameObject.GetComponent<Collider>().bounds);
		}
		
		ShowWaveInfo(wave);
		StartCoroutine(StartWaveInfo(wave));
		
		for (var i = 0; i < wave.count; i++){
			SpawnEnemy(wave.enemy);
			// The rate is enemies per second, so a rate of 2 spaces spawns 0.5 s apart.
			yield return new WaitForSeconds(1f / wave.rate);
		}
		// Set only after the final spawn, letting Update resume once EnemiesAlive reaches zero.
		this.allEnemiesCreated = true;
		this.waveIndex++;
	}

	public virtual void SpawnEnemy (GameObject enemy) {
		// Counted before instantiation so the total matches the number of enemies created.
		EnemiesAlive++;
		GameObject.Instantiate(enemy, this.spawnPoint.position, this.spawnPoint.rotation);
	}

	public virtual void ShowWaveInfo (Wave wave) {
		this.buildManager.ClearConsole();
		this.buildManager.AddToConsole("WAVE "+PlayerStats.Rounds, "cyan");
		this.buildManager.AddToConsole(wave.enemyName, "cyan");
		this.buildManager.AddToConsole((wave.isAir ? "Flying " : "")+(wave.isBoss ? "Boss" : ""), "cyan");
	}

	public virtual IEnumerator StartWaveInfo (Wave wave) {
		this.waveInfoGO.SetActive(true);
		this.waveNumber.text="WAVE "+PlayerStats.Rounds;
		this.waveInfo.text=(wave.isAir ? "Flying " : "")+(wave.isBoss ? "Boss" : "");
		yield return new WaitForSeconds(3);
		this.waveInfoGO.SetActive(false);
	}

	public virtual void SkipCountDown() {
		// The next Update sees zero and starts the wave.
		this.countDown = 0;
	}
}
