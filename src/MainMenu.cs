/*
 * Main menu buttons: Play fades to the configured scene through the SceneFader, and Quit exits the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class MainMenu : MonoBehaviour {

	public string levelToLoad = "MenuBuildSel";
	public SceneFader sceneFader;

	public virtual void  Play () {
		sceneFader.FadeTo(levelToLoad);
	}
	
	public virtual void  Quit () {
		Application.Quit();
	}
}
