/*
 * Shows the selected node's total turret damage, setting the text once in SetTarget and again
 * every frame while the panel is visible.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TurretDamageInfo : MonoBehaviour {

	private Node target;

	public GameObject ui;
	public Text selectedTurretDamageText;

	//Sets damage and activates ui for turret damage text
	public virtual void SetTarget (Node _target) {
		target = _target;

		ui.SetActive (true);

		// SetTarget must run before ui is shown, or Update reads a null target.
		selectedTurretDamageText.text = "Turret Damage: " + target.GetTurretTotalDamage();
	}

	public virtual void Update() 
	{
		if (ui.activeSelf) {
			selectedTurretDamageText.text = "Turret Damage: " + target.GetTurretTotalDamage();
		}
	}

	//Hides ui
	public virtual void Hide () {
		ui.SetActive (false);
	}
}
