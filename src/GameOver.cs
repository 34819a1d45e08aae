/*
 * When enabled, the game-over panel shows the rounds reached and plays the game-over sound through
 * the AudioMaster singleton. Retry and Menu fade to a scene and reset WaveSpawner's static health
 * multiplier.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class GameOver : MonoBehaviour {

	public Text roundsText;
	public string loadMenu = "MainMenu";

	public SceneFader sceneFader;
	public AudioMaster audioMaster;

	
	public virtual void  OnEnable () {
		roundsText.text = PlayerStats.Rounds.ToString();
		Debug.Log("GAMEOVER");
		audioMaster = AudioMaster.instance;
		audioMaster.PlayGameOver();
	}

	public virtual void  Retry () {
		sceneFader.FadeTo(SceneManager.GetActiveScene().name);
		// The multiplier is static, so it would carry into the next run without this reset.
		WaveSpawner.healthMultiplier = 1f;
	}

	public virtual void  Menu () {
		sceneFader.FadeTo(loadMenu);
		WaveSpawner.healthMultiplier = 1f;
	}
}
