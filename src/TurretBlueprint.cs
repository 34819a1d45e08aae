using UnityEngine;

[System.Serializable]
public class TurretBlueprint {

	//This script hels custom data stored behind a turret object

	public GameObject prefab;
	public int cost;

	public int upgradeCost;
	public GameObject upgradedPrefab;

	public virtual Vector3 GetPositionTransform(){
		Vector3 pos = Vector3.zero;
		pos = prefab.transform.position;
		return pos;
	}

	public virtual int GetSellAmount () {

		// Integer division rounds down. For example, a cost of 75 sells for 37.
		return cost / 2;

	}

}
