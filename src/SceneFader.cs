/*
 * Fades a full-screen image in from black when the scene starts, and out to black before loading a
 * new scene. The alpha is read from curve at time t, which moves by Time.deltaTime each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class SceneFader : MonoBehaviour {

	public Image img;
	public AnimationCurve curve;

	// Use this for initialization
	void Start () {
		StartCoroutine (FadeIn ());
	}

	public virtual void FadeTo(string scene){
		StartCoroutine (FadeOut (scene));
	}

	public virtual IEnumerator FadeIn(){

		float t = 1f;

		// t runs from 1 down to 0, so the fade takes about one second of scaled time.
		while(t > 0){
			t -= Time.deltaTime;
			float a = curve.Evaluate (t);
			img.color = new Color (0f, 0f, 0f, a);
			yield return 0;
		}
	}

	public virtual IEnumerator FadeOut(string scene){
		float t = 0;

		while(t < 1){
			t += Time.deltaTime;
			float a = curve.Evaluate (t);
			img.color = new Color (0f, 0f, 0f, a);
			yield return 0;
		}
        //Reset Enemies Alive in game
        WaveSpawner.EnemiesAlive = 0;

		SceneManager.LoadScene (scene);
	}
}
