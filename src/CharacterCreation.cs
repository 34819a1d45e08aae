/*
 * Lets the player browse the child models of this object one at a time and mark up to five of
 * them, by index, as turrets to use. The start control appears only when five are chosen. Start
 * hides every child and then shows the one at selectionIdx, which begins at 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using System.Collections.Generic;

[System.Serializable]
public class CharacterCreation : MonoBehaviour
{
    private List<GameObject> models;
    private int selectionIdx;
    public List<int> turretsToUse;
    public Text selectTurretText;
    public List<GameObject> checkmarks;
    public GameObject startGame;
    public string levelToLoad = "MainLevel";
    public string mainMenu = "MainMenu";
    public SceneFader sceneFader;
    public BuildManager buildManager;

    public virtual void Start()
    {
        models = new List<GameObject>();
        turretsToUse = new List<int>();
        foreach (Transform modelTransform in transform)
        {
            models.Add(modelTransform.gameObject);
            modelTransform.gameObject.SetActive(false);
        }
        // Index 0 is read here, so this object must have at least one child.
        models[selectionIdx].SetActive(true);
    }

    public virtual void Select(int index)
    {
        if (index < 0 || index >= models.Count)
            return;
        // The button label shows whether the requested index is already chosen, even when it is
        // the model currently on display.
        if (turretsToUse.IndexOf(index) >= 0)
            selectTurretText.text = "Deselect Turret";
        else
            selectTurretText.text = "Select Turret";
        if (index == selectionIdx)
            return;
        models[selectionIdx].SetActive(false);
        selectionIdx = index;
        models[selectionIdx].SetActive(true);
    }

    public virtual void AddTurret()
    {
        if (turretsToUse.IndexOf(selectionIdx) >= 0)
        {
            selectTurretText.text = "Select Turret";
            turretsToUse.Remove(selectionIdx);
            checkmarks[selectionIdx].SetActive(false);
            startGame.SetActive(false);
        }
        else
        {
            // Adding a sixth turret is ignored, and removing any turret hides the start control
            // again until the count is back at five.
            if (turretsToUse.Count < 5)
            {
                selectTurretText.text = "Deselect Turret";
                turretsToUse.Add(selectionIdx);
                checkmarks[selectionIdx].SetActive(true);
                startGame.SetActive(false);
            }
        }
        if (turretsToUse.Count >= 5)
            startGame.SetActive(true);
    }

    public virtual void Play()
    {
    }
}
