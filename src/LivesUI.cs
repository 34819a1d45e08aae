using UnityEngine;
using UnityEngine.UI;
using Boo.Lang;

[System.Serializable]
public class LivesUI : MonoBehaviour {

	public Text livesText;

	
	// Update is called once per frame
	public virtual void  Update () {
		// Rebuilt every frame; 20 lives shows "Lives" above "20".
		livesText.text = "Lives\n" + PlayerStats.Lives;
	}
}
