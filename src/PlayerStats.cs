using UnityEngine;

[System.Serializable]
public class PlayerStats : MonoBehaviour {

	//This script holds stats info such as how much gold or lives the player has
	public static int Money;
	/// <summary>
	/// The statics are reset from these inspector values on every scene start, so a reload restarts
	/// at 400 money, 20 lives and 0 rounds.
	/// </summary>
	public int startMoney = 400;

	public static int Lives;
	public int startLives = 20;

	public static int Rounds;

	// Use this for initialization
	void Start () {
		Money = startMoney;
		Lives = startLives;
		Rounds = 0;
	}

}
