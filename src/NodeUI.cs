/*
 * Shows the panel for a selected tile and moves it to the tile's build position. It shows the
 * upgrade cost, or MAXED with the button disabled after an upgrade, and the sell amount. Upgrade
 * and Sell act on that tile, then deselect through BuildManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;

[System.Serializable]
public class NodeUI : MonoBehaviour {

	private Node target;

	public GameObject ui;

	public Text upgradeCost;
	public Button upgradeButton;
	public Text sellAmount;

	public virtual void  SetTarget ( Node _target  ){
		target = _target;

		transform.position = target.GetBuildPosition();

		if (!target.isUpgraded)
		{
			// This reads the tile's blueprint, so the tile must already hold a built turret.
			upgradeCost.text = "$"  + target.turretBlueprint.upgradeCost;
			upgradeButton.interactable = true;
		}else
		{
			upgradeCost.text = "MAXED";
			upgradeButton.interactable = false;
		}

		sellAmount.text = "$" + target.turretBlueprint.GetSellAmount();

		ui.SetActive(true);

	}

	public virtual void  Hide (){
		ui.SetActive(false);
	}

	public virtual void  Upgrade (){
		target.UpgradeTurret();
		BuildManager.instance.DeselectNode();
	}

	public virtual void  Sell (){
		target.SellTurret();
		BuildManager.instance.DeselectNode();
	}
}
