using UnityEngine;
using Pathfinding;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
[RequireComponent(typeof(Enemy))]

public class MenuMovement : MonoBehaviour {
	Transform target;
	int wavePointIndex = 0;

	Enemy enemy;
	public Seeker seeker;

	public Path path;
	public int currentWaypoint = 0;

	public BuildManager buildManager;
	
	// Use this for initialization
	public virtual void  Start () {
		enemy = GetComponent<Enemy>();
		target = Waypoints.points[0];
		seeker = GetComponent<Seeker>();
		seeker.StartPath (transform.position, target.position, OnPathComplete);
		buildManager = BuildManager.instance;
	}
	
	// Update is called once per frame
	public virtual void  Update () {
		if (path == null) return;
		// Reset to 0 so the index stays valid on the old path while the next leg is computed.
		if (currentWaypoint >= path.vectorPath.Count){currentWaypoint = 0; GetNextWayPoint();}

			// Sends a new path request to the Astar system, then, on completion, sends the complete path to a function, 
			// towards which the script is moved to. A distance is required before finding a new path, otherwise 
			// the looping paths would slow the entity down considerably.
			
		Vector3 dir = (path.vectorPath[currentWaypoint] - transform.position).normalized * enemy.speed * Time.deltaTime;

		// Look in the direction of dir
		Quaternion targetRotation = Quaternion.LookRotation(dir);
		// Lerp by deltaTime times 2 turns gradually, and only yaw is kept so the object stays
		// upright.
		Vector3 lookRot = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 2).eulerAngles;
		transform.rotation = Quaternion.Euler(0,lookRot.y,0);
		

		// dir is per second scaled by frame time; speed 10 at 60 frames per second moves about
		// 0.17 units per frame.
		transform.Translate(dir, Space.World); //Translates the enemy to towards the waypoint given

		// Within 1 unit of the point counts as reached.
		if (Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]) > 1)
			{
				//do nothing
			}
		else
			{
				currentWaypoint++;
			}

        enemy.speed = enemy.startSpeed; // enemies keep moving fast, solution used was to simply keep resetting the speed to the initial wavespawns speed
	}
	
	public virtual void  GetNextWayPoint () {
        if (wavePointIndex >= Waypoints.points.Length - 1)
        {
            // After the last waypoint the route restarts at waypoint 0, so movement loops without
            // end.
            EndPath();
            return;
        }

		wavePointIndex++;
		target = Waypoints.points[wavePointIndex];
		seeker.StartPath (seeker.transform.position, target.position, OnPathComplete);
		

    }
	
	/// <summary>
	/// Requests a path from the current position back to the first waypoint.
	/// </summary>
	public virtual void  EndPath () {
		target = Waypoints.points[0];
		wavePointIndex = 0;
		seeker.StartPath (transform.position, target.position, OnPathComplete);
	}
	

	public virtual void  OnPathComplete ( Path p  ){
		if (!p.error){
			path = p;
			currentWaypoint = 0;
		}
	}
}
