using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class Turret : MonoBehaviour {

	//This script will be on each turret
	//It will find which enemy to target
	//Other attributes in inspector per prefab too

	private Transform target;
	private Enemy targetEnemy;

	//All enemies inside range of turret
	public List<GameObject> enemiesInRange;

	public float turretTotalDamage;


	[Header("General")]
	public float range = 15f;

    public bool isGroundOnly;

    //Bullet Fire Range
    [Header("Use Bullets (default)")]
	public float fireRate = 1f;
	public float fireCountdown = 0f;

	public GameObject bulletPrefab;

	[Header("Use Laser")]
	public bool useLaser = false;
	public LineRenderer lineRenderer;
	public ParticleSystem impactEffect;
	public Light impactLight;
	public int damageOverTime = 30;
	public float slowAmount = 0.5f;

	[Header("Use Flame")]
	public bool useFlame = false;
	public float flameDamageOverTime = 30;
	public GameObject flameEffects;
	public int flameRadius = 0;
	public int burnAmount = 5;

    [Header("Use Poison")]
    public bool usePoison = false;
    public float poisonDot = 10;

	[Header("Use LightFlash/Plasma (No bullet)")]
	public bool useLightFlash = false;
	public GameObject lightFlash;
	public int lightDamage = 30;
	public float explosiveRadius = 15f;
	public GameObject lightEffect;

	[Header("Unity Setup Fields")]
	public string enemyTag = "Enemy";
	public Transform partToRotate;
	public float turnSpeed = 10f;
	public Transform firePoint;

	public bool attackAllInRange;

    [Header("Audio")]
    public AudioMaster audioMaster;
    public AudioSource audioSource;

	// Use this for initialization
	void Start () {
		// Target search runs every 0.5 s instead of every frame. Between searches the target can
		// be destroyed, so Update checks it for null.
		InvokeRepeating("UpdateTarget", 0f, 0.5f);

        audioMaster = AudioMaster.instance;
	}

	// Update is called once per frame
	void Update () {
		// Unity's null check is also true for destroyed objects. Returning here also keeps
		// fireCountdown from counting down while there is no target.
		if (target == null) {
			//This stops the target from being called if there is no target and ran every frame
			if (useLaser) {
				if (lineRenderer.enabled) {
					lineRenderer.enabled = false;
					impactEffect.Stop ();
					impactLight.enabled = false;

                    audioMaster.StopAudio(audioSource);
				}
			}
			if (useFlame) {
				flameEffects.SetActive (false);
                audioMaster.StopAudio(audioSource);
			}

			return;
		}

		//Run check to see can we shoot, or is they air unit and is our turret ground only
		if (!CanShootTarget ()) {
			return;
		}

		LockOnTarget ();

		if (useLaser) {
			Laser ();
		} else if (useFlame) {
			Flames ();
		} else {
			// Make bullet here

			if (attackAllInRange) {
				//Shoot if our fire countdown is 0
				if (!(fireCountdown > 0f)) {
					ShootAllInRange ();

					// The delay between shots is 1 / fireRate. For example, a fireRate of 2 gives
					// 0.5 s.
					fireCountdown = 1f / fireRate;
				}
			} else {
				if (useLightFlash) {
					if (!(fireCountdown > 0f)) {
						StartCoroutine (UseLightFlash ());
						fireCountdown = 1f / fireRate;
					}

				} else {

					//Shoot if our fire countdown is 0
					if (!(fireCountdown > 0f)) {
						Shoot ();

						fireCountdown = 1f / fireRate;
					}
				}
			}

		}

		// The countdown only drops while a shootable target exists, so the cooldown pauses
		// otherwise.
		fireCountdown -= Time.deltaTime;

	}

	void OnDrawGizmosSelected (){
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere (transform.position, range);

		if (target != null) {
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere (target.position, flameRadius);
		}
	}

	public virtual void Shoot(){
		GameObject bulletGO = (GameObject)Instantiate (bulletPrefab, firePoint.position, firePoint.rotation);
		Bullet bullet = bulletGO.GetComponent<Bullet> ();

		//Play Audio
        audioMaster.PlayAudio(audioSource);

		if (bullet != null) {
			bullet.Seek (target, this);
		}

		//We check if the enemy is already poisoned
		if (usePoison && !targetEnemy.isPoisoned) {
			StartCoroutine(targetEnemy.Poison(poisonDot, this));
		}
			

    }

	/// <summary>
	/// The nearest enemy is chosen from all tagged enemies and then checked against range. Both
	/// tests use &lt;= range.
	/// </summary>
	public virtual void UpdateTarget(){
		GameObject[] enemies = GameObject.FindGameObjectsWithTag (enemyTag);
		//Clear list of enemies before run again
		enemiesInRange.Clear();
		float shortestDistance = Mathf.Infinity;
		GameObject nearestEnemy = null;

		foreach (GameObject enemy in enemies) {
			float distanceToEnemy = Vector3.Distance (transform.position, enemy.transform.position);
			if (distanceToEnemy < shortestDistance) {
				shortestDistance = distanceToEnemy;
				nearestEnemy = enemy;
			}

			if (distanceToEnemy <= range) {
				enemiesInRange.Add (enemy);
			}
		}

		if (nearestEnemy != null && shortestDistance <= range) {
			target = nearestEnemy.transform;
			targetEnemy = nearestEnemy.GetComponent<Enemy> ();
		} else {
			target = null;
		}
			
	}

	public virtual void LockOnTarget(){
		Vector3 dir = target.position - transform.position;
		Quaternion lookRotation = Quaternion.LookRotation (dir);
		// Only the yaw is kept, so the rotating part stays level. Multiplying by turnSpeed makes
		// the turn faster but never an instant snap.
		Vector3 rotation = Quaternion.Lerp (partToRotate.rotation, lookRotation, Time.deltaTime * turnSpeed).eulerAngles;
		partToRotate.rotation = Quaternion.Euler (0f, rotation.y, 0f);

	}

	public virtual void Laser(){
		// Damage is given per second. At 60 fps, 30 damage per second is 0.5 per frame.
		targetEnemy.TakeDamage (damageOverTime * Time.deltaTime, this);
		// Bosses take laser damage but are never slowed.
		if(!targetEnemy.isBoss) targetEnemy.Slow (slowAmount);
		if (!audioSource.isPlaying) {
			audioMaster.PlayAudio(audioSource);
		}

		//Turns our laser on if contact with target
		if (!lineRenderer.enabled) {
			lineRenderer.enabled = true;
			impactEffect.Play ();
			impactLight.enabled = true;
		}

		//Getting particle effect to  position next to target
		Vector3 dir = firePoint.position - target.position;
		// The impact effect sits one unit from the target, toward the fire point.
		impactEffect.transform.position = target.position + dir.normalized;
		impactEffect.transform.rotation = Quaternion.LookRotation (dir);

		//Set laser position line renderer
		lineRenderer.SetPosition (0, firePoint.position);
		lineRenderer.SetPosition (1, target.position);
	}

	/// <summary>
	/// Damage lands at once. Only hiding the flash waits the 0.4 s, and the spawned effects are
	/// removed after 2 s.
	/// </summary>
	public virtual IEnumerator UseLightFlash() {
		
		lightFlash.SetActive (true);

		GameObject effectIns = (GameObject)Instantiate (lightEffect, target.position, target.rotation);

		Destroy (effectIns, 2f);

		//Play Audio
        audioMaster.PlayAudio(audioSource);

		//Damages all targets in a range
		Collider[] colliders = Physics.OverlapSphere (target.position, explosiveRadius);
		foreach (Collider collider in colliders) {
			// This checks the literal "Enemy" tag, not enemyTag.
			if (collider.tag == "Enemy") {
				Enemy e = collider.transform.GetComponent<Enemy> ();
				e.TakeDamage (lightDamage, this);

				GameObject effectInsMultiple = (GameObject)Instantiate (lightEffect, e.transform.position, e.transform.rotation);

				Destroy (effectInsMultiple, 2f);
			}
		}

		yield return new WaitForSeconds (0.4f);

		lightFlash.SetActive (false);
	}

	//Run check to see can we shoot, or is they air unit and is our turret ground only
	public virtual bool CanShootTarget() {
		// Returns false only for an air enemy when the turret is ground only.
		bool groundOnly = true;

		//We check if the enemy is air and the turrets are Ground Only
		if (targetEnemy.isAirUnit && isGroundOnly == groundOnly) {

			return false;
		} else {
			return true;
		}
	}

	public virtual void Flames() {

        if (targetEnemy != null)
        {

            // If the target's collider falls within flameRadius, the area loop below damages it as
            // well.
            targetEnemy.TakeDamage(flameDamageOverTime * Time.deltaTime, this);

            if (!audioSource.isPlaying)
            {
                audioMaster.PlayAudio(audioSource);
            }

            flameEffects.SetActive(true);

            //We check if the enemy is already burning
            if (!targetEnemy.isBurned)
            {
                StartCoroutine(targetEnemy.Burn(burnAmount, this));
            }
        }

		//Creates collider for flames to burn more than one target
		Collider[] colliders = Physics.OverlapSphere (target.position, flameRadius);
		foreach (Collider collider in colliders) {
			if (collider.tag == "Enemy") {
				Enemy e = collider.transform.GetComponent<Enemy> ();

				if (e != null) {

					e.TakeDamage (flameDamageOverTime * Time.deltaTime, this);


					//We check if the enemy is already burning
					if (!e.isBurned) {
						StartCoroutine (e.Burn (burnAmount, this));
					}

				}

			}
		}


	}

	/// <summary>
	/// Fires one bullet at each enemy found by the last search. Entries may have been destroyed
	/// since then, so each one is checked for null.
	/// </summary>
	public virtual void ShootAllInRange() {
		//We check to make sure we havent destroyed the list in shooting

		if (enemiesInRange != null) {
            audioMaster.PlayAudio(audioSource);
			for (int i = 0; i < enemiesInRange.Count; i++) {
				//We do an extra check if one of our targets is killed before we are done looping
				if (enemiesInRange [i] != null) {

					GameObject bulletGO = (GameObject)Instantiate (bulletPrefab, firePoint.position, firePoint.rotation);

					Bullet bullet = bulletGO.GetComponent<Bullet> ();

					//Targets all enemies in range list
					bullet.Seek (enemiesInRange [i].transform, this);
				}
			}
		}
	}

}
