/*
 * Holds the data for one wave of enemies.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Wave {
	public GameObject enemy;
	public int count;
	public float rate;
	public string enemyName;
	public bool isAir;
	public bool isBoss;
}
