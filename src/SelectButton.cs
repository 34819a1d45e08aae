/*
 * Gives selectButton focus at start, and flips the modes panel on each call.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


[System.Serializable]
public class SelectButton : MonoBehaviour {

	public Button selectButton;
    public GameObject modesUI;
    
	// Use this for initialization
	void Start () {
		selectButton.Select();
	}

	public virtual void ToggleModesUI(){
		modesUI.SetActive(!modesUI.activeSelf);
	}
}
