/*
 * Each frame this checks the shared lives count and, once it reaches zero, starts a one-time
 * game-over sequence. The sequence shows the game-over UI, hides the top menu and build phase, and
 * shows an ad a second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class GameManager : MonoBehaviour {

	public static bool GameIsOver;

	public GameObject gameOverUI;
	public GameObject topMenu;
	public GameObject buildPhase;

	
	public virtual void  Start () {
		// This is reset on Start because static fields outlive scene reloads.
		GameIsOver = false;
	}
	
	// Update is called once per frame
	public virtual void  Update () {
		if (GameIsOver)
			return;
		
		if (PlayerStats.Lives <= 0)
		{
			// This runs once, because EndGame sets GameIsOver before its first yield and Update
			// returns early from then on.
			StartCoroutine(EndGame());
		}
	}
	
	public virtual IEnumerator EndGame () {
		GameIsOver = true;
		gameOverUI.SetActive(true);
		topMenu.SetActive(false);
		buildPhase.SetActive(false);
		yield return new WaitForSeconds(1);
		Advertisement.Show();
	}
}
