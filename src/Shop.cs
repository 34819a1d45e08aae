/*
 * Each Select handler passes its blueprint to CanBuildTurret and logs a yellow message only when
 * that call succeeds. CanBuildTurret compares PlayerStats.Money with the blueprint's cost. If
 * money is short, it logs in red and turns off canBuildFromDrag. Otherwise it hands the blueprint
 * to BuildManager, turns drag building on, hides this object by scaling it to zero and shows the
 * cancel-drag UI.
 */
using UnityEngine;

[System.Serializable]
public class Shop : MonoBehaviour {

	public TurretBlueprint standardTurret;
	public TurretBlueprint missileLauncher;
	public TurretBlueprint laserBeamer;
	public TurretBlueprint machineGun;
	public TurretBlueprint flameThrower;
	public TurretBlueprint electricTurret;
	public TurretBlueprint poisonDart;
	public TurretBlueprint plasmaGun;

	//We need to get an instance of our build manager
	public BuildManager buildManager;

    //The cancel drag UI
    public GameObject cancelDrag;

	// Use this for initialization
	void Start () {
		// This reads the singleton, so BuildManager.instance must already be set when Start runs.
		buildManager = BuildManager.instance;
	}
	
	public virtual void SelectStandardTurrett(){
		if (CanBuildTurret(standardTurret)) {
			buildManager.AddToConsole("Turret Selected", "yellow");
		}
	}

	public virtual void SelectMissileLauncher(){
		if(CanBuildTurret(missileLauncher)){
			buildManager.AddToConsole("Missile Launcher Selected", "yellow");
		}
	}

	public virtual void SelectLaserBeamer(){
		if(CanBuildTurret(laserBeamer)){
			buildManager.AddToConsole("Laser Beamer Selected", "yellow");
		}
	}

	public virtual void SelectFlamethrower(){
		if(CanBuildTurret(flameThrower)){
			buildManager.AddToConsole("Flame Thrower Selected", "yellow");
		}
	}

	public virtual void SelectMachingGun(){
		if(CanBuildTurret(machineGun)){
			buildManager.AddToConsole("Machine Gun Selected", "yellow");
		}
	}

	public virtual void SelectElectricTurret(){
		if(CanBuildTurret(electricTurret)){
			buildManager.AddToConsole("Electric Turret Selected", "yellow");
		}
	}

	public virtual void SelectPoisonDart(){
		if(CanBuildTurret(poisonDart)){
			buildManager.AddToConsole("Poison Dart Selected", "yellow");
		}
	}

	public virtual void SelectPlasmaGun(){
		if(CanBuildTurret(plasmaGun)){
			buildManager.AddToConsole("Plasma Gun Selected", "yellow");
		}
	}

	public virtual bool CanBuildTurret(TurretBlueprint blueprint){
		// beingDragged is set before the money check, so it stays true even when the purchase is
		// refused.
		BuildManager.beingDragged = true;

		// Money equal to the cost passes: 400 money against a cost of 400 is allowed.
		if(PlayerStats.Money < blueprint.cost){
			buildManager.AddToConsole("Not Enough Money to build that!", "red");
			buildManager.canBuildFromDrag = false;
			return false;
		}
		//if we have enough money select that turret to build
		buildManager.SelectTurretToBuild(blueprint);
		// This flag tells BuildManager that a drag may place the selected turret.
		buildManager.canBuildFromDrag = true;

        //Hide Blueprint
        gameObject.transform.localScale = new Vector3(0,0,0);
        //Show cancel
        cancelDrag.SetActive(true);

		return true;
    }

}
