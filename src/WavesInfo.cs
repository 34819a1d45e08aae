/*
 * Shows the current round from PlayerStats, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WavesInfo : MonoBehaviour
{
	public Text wavesText;

	public virtual void Update() {
		this.wavesText.text="Wave\n"+PlayerStats.Rounds;
	}
}
