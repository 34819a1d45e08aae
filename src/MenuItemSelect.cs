/*
 * On Start, reads the chosen turret indices from the TurretSelection singleton and activates the
 * matching turret object for each one.
 */
using UnityEngine;

[System.Serializable]
public class MenuItemSelect : MonoBehaviour {

	public GameObject standardTurret;
	public GameObject missileLauncher;
	public GameObject laserBeamer;
	public GameObject machineGun;
	public GameObject flameThrower;
	public GameObject electricTurret;
	public GameObject poisonDart;
	public GameObject plasmaGun;

	public TurretSelection turretSelect;
	
	public virtual void  Start () {
		turretSelect = TurretSelection.instance;
		// With a null list, no turret is turned on.
		if (turretSelect.turretsToUse != null){
			foreach (int i in turretSelect.turretsToUse)
			{
				EnableTurret(i);
			}
		}

	}

	/// <summary>
	/// Indices 0 to 7 map to turrets in an order different from the field order. For example, 1
	/// enables poisonDart and 6 enables machineGun. Any other value enables nothing.
	/// </summary>
	public virtual void  EnableTurret ( int i  ){
		if (i == 0){standardTurret.SetActive(true);}
		if (i == 1){poisonDart.SetActive(true);}
		if (i == 2){missileLauncher.SetActive(true);}
		if (i == 3){flameThrower.SetActive(true);}
		if (i == 4){laserBeamer.SetActive(true);}
		if (i == 5){electricTurret.SetActive(true);}
		if (i == 6){machineGun.SetActive(true);}
		if (i == 7){plasmaGun.SetActive(true);}
	}
}
