using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;

[System.Serializable]
public class MoneyUI : MonoBehaviour {

	public Text moneyText;


	// Update is called once per frame
	public virtual void  Update () {
		// Rebuilt every frame; 150 money shows "Money" above "$150".
		moneyText.text = "Money\n$" + PlayerStats.Money.ToString();
	}
}
