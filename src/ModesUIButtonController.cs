/*
 * Switches between game-mode panels. Each Select method first calls ClearAll, which hides every
 * panel and gives every mode button its normal color. It then stores the mode name, tints that
 * mode's button with pressedColor, hides the mode menu and shows the chosen panel. SelectDefault
 * falls back to survival, with the mode menu left open, only when no mode is set.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ModesUIButtonController : MonoBehaviour {

	public Button timedButton;
	public Button survivalButton;
	public Button nightmareButton;
	public Button duelButton;

	public Color normalColor;
	public Color pressedColor;

	public GameObject modesUI, survivalModeGOs, timedModeGOs, nightmareModeGOs, duelModeGOs, shopGos;

	public string curSelectedMode = "survival";
	
	// Use this for initialization
	public virtual void  Start () {
		// Survival starts highlighted, matching the initial value of curSelectedMode.
		SetNormalColor(survivalButton, pressedColor);
	}
	
	
	
	public virtual void  SelectTimed () {
		ClearAll();
		curSelectedMode = "timed";
		SetNormalColor(timedButton, pressedColor);
		modesUI.SetActive(false);
		timedModeGOs.SetActive(true);
	}
	
	public virtual void  SelectSurvival () {
		ClearAll();
		curSelectedMode = "survival";
		SetNormalColor(survivalButton, pressedColor);
		modesUI.SetActive(false);
		survivalModeGOs.SetActive(true);
	}

	public virtual void  SelectNightmare () {
		ClearAll();
		curSelectedMode = "nightmare";
		SetNormalColor(nightmareButton, pressedColor);
		modesUI.SetActive(false);
		nightmareModeGOs.SetActive(true);
	}
	public virtual void  SelectDuel () {
		ClearAll();
		curSelectedMode = "duel";
		SetNormalColor(duelButton, pressedColor);
		modesUI.SetActive(false);
		duelModeGOs.SetActive(true);
	}
	/// <summary>
	/// Shop has no mode button, so every button keeps its normal color.
	/// </summary>
	public virtual void  SelectShop () {
		ClearAll();
		curSelectedMode = "shop";
		modesUI.SetActive(false);
		shopGos.SetActive(true);
	}
	
	
	public virtual void  ClearAll () {
		// Clearing the mode is what lets SelectDefault see that nothing is chosen. Each Select
		// method sets it again right after.
		curSelectedMode = string.Empty;
		SetNormalColor(timedButton, normalColor);
		SetNormalColor(survivalButton, normalColor);
		SetNormalColor(nightmareButton, normalColor);
		SetNormalColor(duelButton, normalColor);
		
		survivalModeGOs.SetActive(false);
		timedModeGOs.SetActive(false);
		nightmareModeGOs.SetActive(false);
		duelModeGOs.SetActive(false);
		modesUI.SetActive(false);
		shopGos.SetActive(false);
	}

	public virtual void  SelectDefault (){
		if (string.Empty.Equals(curSelectedMode))
		{
			SelectSurvival();
			// SelectSurvival hid the mode menu, so it is shown again here: survival is chosen and
			// the menu stays open.
			modesUI.SetActive(true);
		}
	}

	void  SetNormalColor ( Button button, Color color  ){
		// ColorBlock is a struct, so it is copied, edited and assigned back. Assigning
		// button.colors.normalColor directly does not compile.
		ColorBlock colors = button.colors;
		colors.normalColor = color;
		button.colors = colors;
	}
}
