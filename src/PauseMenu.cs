/*
 * Runs the in-game pause screen. Escape or P flips the pause panels and freezes or resumes time to
 * match. Retry and Menu close the panel first, then fade to the current scene or to loadMenu and
 * reset WaveSpawner.healthMultiplier. The remaining handlers read UI toggles to change grid border
 * materials, console text alignment and whether the audio object is active.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

[System.Serializable]
public class PauseMenu : MonoBehaviour {

	public GameObject ui;
    public GameObject topMenu;

    public string loadMenu = "MainMenu";

    public string loadLevel = "MainLevel";

    public SceneFader sceneFader;

    public Toggle disableGridCB;

	public Material path;
	public Material pathBorder;
	public Material grassBorder;
	public Material groundBorder;

    public BuildManager buildManager;

    public GameObject waveInfoGO;

    public Text ConsoleText;

    public Toggle consoleTextRightToggle;

    public Toggle audioToggle;
    public GameObject audioMasterGO;

	void Start(){
		buildManager = BuildManager.instance;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)){
			Toggle();
        }
	}

	public virtual void Toggle(){
		// ui and topMenu are each flipped on their own, so they keep the relation they started
		// with.
		ui.SetActive (!ui.activeSelf);
        topMenu.SetActive(!topMenu.activeSelf);

        // Wave info is hidden on pause but is not brought back on resume.
        if (ui.activeSelf && waveInfoGO.activeSelf)
        {
            waveInfoGO.SetActive(false);
        }

		// At timeScale 0, Time.deltaTime is zero, so anything driven by it stops.
		if (ui.activeSelf) {
			Time.timeScale = 0.0f;
		} else {
			Time.timeScale = 1f;
		}
	}

    public virtual void Retry(){
        // Called from the open menu, this resets timeScale to 1. Without it the fade, which
        // advances by Time.deltaTime, would never finish.
        Toggle();

        sceneFader.FadeTo(SceneManager.GetActiveScene().name);

        //Reset health multiplier
        WaveSpawner.healthMultiplier = 1;
    }

	public virtual void Menu(){
        Toggle();

        sceneFader.FadeTo(loadMenu);

        //Reset health multiplier
        WaveSpawner.healthMultiplier = 1;
	}

	public virtual void ToggleGridView(){
		//Check if box is on or off
		if (disableGridCB.isOn) 
		{		
			//Loop through all the nodes
			for (int i = 0; i < PathNodes.nodes.Length; i++) {
				// Reading .material gives the renderer's own copy, whose name carries the "
				// (Instance)" suffix. The string must match that name exactly, case included.
				if (PathNodes.nodes [i].gameObject.GetComponent<Renderer> ().material.name == "grassborder (Instance)") {
					PathNodes.nodes [i].gameObject.GetComponent<Renderer> ().material = groundBorder;
				}
			}
		} 
		else if(!disableGridCB.isOn)
		{
			//Loop through all the nodes
			for (int i = 0; i < PathNodes.nodes.Length; i++) {
				// This is the reverse swap for when the checkbox is off.
				if (PathNodes.nodes [i].gameObject.GetComponent<Renderer> ().material.name == "GroundBorder (Instance)") {
					PathNodes.nodes [i].gameObject.GetComponent<Renderer> ().material = grassBorder;
				}
			}
		}
	}

    public virtual void ToggleConsoleText()
    {
        if (consoleTextRightToggle.isOn)
        {
            ConsoleText.alignment = TextAnchor.MiddleRight;
        }
        else {ConsoleText.alignment = TextAnchor.MiddleLeft;}
    }

    public virtual void ToggleSound(){
        if (audioToggle.isOn)
        {
            // A checked toggle mutes the game by deactivating the audio object.
            audioMasterGO.SetActive(false);
        }else
        {
            audioMasterGO.SetActive(true);
        }
    }
}
