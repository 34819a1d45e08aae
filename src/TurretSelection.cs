using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


[System.Serializable]
public class TurretSelection : MonoBehaviour {

    //Holds all the turret models
    private List<GameObject> models;


    private int selectionIdx;

	//Checkboxes for which turrets are being used
	//0-standard, 1-missile, 2-laser, 3-machine, 4-flame, 5-electric, 6-poison, 7-plasma, 8-stealth
	public List<int> turretsToUse;

	public Text selectTurretText;

	public List<GameObject> checkmarks = new List<GameObject>();

	public GameObject startGame;

	public Text cost;
	public Text damage;
	public Text range;
	public Text upgradeCost;
	public Text ability;

	public List<string> turretTextInfoCost = new List<string>();
	public List<string> turretTextInfoDamage = new List<string>();
	public List<string> turretTextInfoRange = new List<string>();
	public List<string> turretTextInfoUpgradeCost = new List<string>();
	public List<string> turretTextInfoAbility = new List<string>();

	public int numberOfTurrets = 8;

	public string levelToLoad = "MainLevel";

	public string mainMenu = "MainMenu";

	public SceneFader sceneFader;

	public BuildManager buildManager;

	public static  TurretSelection instance;

	public int randNum;

	private bool hasStarterGun;

	/// <summary>
	/// A second instance logs an error but still replaces the first.
	/// </summary>
	void Awake () {
		if (instance != null) {
			Debug.LogError ("More than one Turret Select in scene!");
		}
		instance = this;
	}

	// Use this for initialization
	void Start () {
		// Models come from the child objects in hierarchy order. That order must match the indices
		// used by checkmarks and the info lists.
		models = new List<GameObject>();
		turretsToUse = new List<int>();

        //Loop through all the turrets from 0 - 8
		foreach(Transform t in transform) {
			models.Add (t.gameObject);
			t.gameObject.SetActive (false);
		}

        //Give us the first turret on load
        models[selectionIdx].SetActive(true);

		cost.text = turretTextInfoCost[0];
		damage.text = turretTextInfoDamage[0];
		range.text = turretTextInfoRange[0];
		upgradeCost.text = turretTextInfoUpgradeCost[0];
		ability.text = turretTextInfoAbility[0];
    }

    /// <summary>
    /// The button label updates even when the current turret is clicked again. Only the model swap
    /// is skipped.
    /// </summary>
    public virtual void Select (int index) { 
        //Checks if we don't click off screen 
        if (index < 0 || index >= models.Count) {
            return;
        }
        //else if the turret is already selected
        else if (turretsToUse.IndexOf(index) >= 0)
        {
            selectTurretText.text = "Deselect Turret";
        }

		else {selectTurretText.text = "Select Turret";}	
       
        //Check if we don't re-click which would disable and enable the same turret
        if (index == selectionIdx) {
            return;
        }

        // Deactivate old turret
        models[selectionIdx].SetActive(false);

        //Set selection to clicked turret in the UI
        selectionIdx = index;

        //Activate new turret
        models[selectionIdx].SetActive(true);

		//Update info
		cost.text = turretTextInfoCost[selectionIdx];
		damage.text = turretTextInfoDamage[selectionIdx];
		range.text = turretTextInfoRange[selectionIdx];
		upgradeCost.text = turretTextInfoUpgradeCost[selectionIdx];
		ability.text = turretTextInfoAbility[selectionIdx];

    }

	public virtual void AddTurret(){
      //Check if added or removed from selection
      //First is for if we want to remove the turret
       if (turretsToUse.IndexOf(selectionIdx) >= 0) {
			selectTurretText.text = "Select Turret";
		    turretsToUse.Remove(selectionIdx);
			checkmarks [selectionIdx].SetActive(false);

			startGame.SetActive (false);
		} 
       //Check if under 5 turrets are selected
	   else if(turretsToUse.Count < 5) { 
			selectTurretText.text = "Deselect Turret";
		    turretsToUse.Add(selectionIdx);
			checkmarks [selectionIdx].SetActive(true);

			startGame.SetActive (false);


		}

		if (turretsToUse.Count >= 5) {
			startGame.SetActive (true);
		}
    }

	//Fades to main scene
	public virtual void Play(){
		sceneFader.FadeTo(levelToLoad);
	}

	public virtual void Menu(){
		sceneFader.FadeTo(mainMenu);
	}

	/// <summary>
	/// Random.Range with ints excludes the end. The first pick is 0 or 1, which guarantees a
	/// starter gun; the list is empty then, so its retry loop never runs.
	/// </summary>
	public virtual void QuickSelect() {
		ClearAllTurrets();

		for (int i = 0; i <= 4; i++) {
			if (!hasStarterGun) {
				GenerateNum(0, 2);

				while (turretsToUse.IndexOf (randNum) >= 0) {
					GenerateNum(0, 1);
				}
				turretsToUse.Add (randNum);

				checkmarks [randNum].SetActive (true);
				hasStarterGun = true;
			} else {
				// Later picks come from 0–7 and retries from 0–6, so index 8 is never chosen. At
				// most 4 of 0–6 can already be taken, so a retry always ends.
				GenerateNum(0, 8);

				while (turretsToUse.IndexOf (randNum) >= 0) {
					GenerateNum(0, 7);
				}
				turretsToUse.Add (randNum);

				checkmarks [randNum].SetActive (true);
			}

		}

		//Select turret to update ui
		Select(randNum);

		startGame.SetActive (true);
	}

	public virtual void GenerateNum(int start, int end) {
		randNum = Random.Range(start, end);
	}

	public virtual void ClearAllTurrets() {
		// Clears indices 0 to numberOfTurrets - 1, which is 0–7 with the default of 8.
		for (int i = 0; i <= numberOfTurrets - 1; i++) {
			if (turretsToUse.IndexOf (i) >= 0) {
				selectTurretText.text = "Select Turret";
				turretsToUse.Remove (i);
				checkmarks [i].SetActive (false);

				startGame.SetActive (false);

			}
		}

		hasStarterGun = false;

	}


}
