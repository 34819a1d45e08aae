/*
 * Draws a preview line of the A* route through the waypoints. Start asks the Seeker for a path to
 * the first waypoint, and OnPathComplete later stores it. Each frame DrawPath places the object on
 * the current path point and appends that point to the LineRenderer. When a segment runs out, the
 * next waypoint's path is requested, until the last waypoint. ClearPath wipes the line and
 * restarts from a fixed position.
 */
using UnityEngine;
using Boo.Lang;
using Pathfinding;

[System.Serializable]
public class LinePath : MonoBehaviour {
	Transform target;
	int wavePointIndex = 0;

	Enemy enemy;
	public Seeker seeker;
	public Path path;
	public int currentWaypoint = 0;

	public BuildManager buildManager;
	public LineRenderer an;
	public bool pathComplete = false;
	/// <summary>
	/// This is the next vertex slot on the line. It keeps counting across segments and resets only
	/// in ClearPath.
	/// </summary>
	public int lineIdx = 0;

	
	public virtual void  Start () {
		target = Waypoints.points[0];
		seeker = GetComponent<Seeker>();
		seeker.StartPath (transform.position, target.position, OnPathComplete);
		buildManager = BuildManager.instance;
	}

	public virtual void  Update () {
		// The path is null until the Seeker callback arrives and again while the next segment is
		// computed, so drawing pauses in between.
		if (path == null) return;
		DrawPath();

	}
	
	public virtual void  GetNextWayPoint () {
        // At the last waypoint no new path is requested, so the path stays null and drawing stops.
        if (wavePointIndex >= Waypoints.points.Length - 1)
        {
            return;
        }

		wavePointIndex++;
		target = Waypoints.points[wavePointIndex];
		seeker.StartPath (seeker.transform.position, target.position, OnPathComplete);
		

    }

	public virtual void  OnPathComplete ( Path p  ){
		if (!p.error){
			path = p;
			currentWaypoint = 0;


		}
	}

	public virtual void  DrawPathOriginal () {
		
		if (path == null || pathComplete){ return;}
		if (currentWaypoint >= path.vectorPath.Count){path = null; GetNextWayPoint(); return;}

		if (!pathComplete){
			an.positionCount++;
			an.SetPosition(lineIdx, path.vectorPath[currentWaypoint]);
		}
		if (path.vectorPath[currentWaypoint] == new Vector3(-28f,1f,52f) ){pathComplete = true;}
			
		Vector3 dir = path.vectorPath[currentWaypoint] - transform.position;
		transform.Translate(dir, Space.World); //Translates the enemy to towards the waypoint given

		if (Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]) > 0.4f)
			{
				//do nothing
			}
		else
			{
				currentWaypoint++;
				lineIdx++;
			}

	}

	public virtual void  DrawPath () {
		
		// Clearing the path makes Update idle until OnPathComplete delivers the next segment.
		if (currentWaypoint >= path.vectorPath.Count){path = null; GetNextWayPoint(); return;}

		// This grows the line by one vertex and fills it at lineIdx.
		an.positionCount++;
		an.SetPosition(lineIdx, path.vectorPath[currentWaypoint]);

			
		// Translating by the full difference lands the object exactly on the point. The 0.4 check
		// below then passes at once, so each frame adds one vertex and advances one path point.
		Vector3 dir = path.vectorPath[currentWaypoint] - transform.position;
		transform.Translate(dir, Space.World); //Translates the enemy to towards the waypoint given

		if (Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]) > 0.4f)
			{
				//do nothing
			}
		else
			{
				currentWaypoint++;
				lineIdx++;
			}

	}

	public virtual void  ClearPath () {
		
		path = null;
		// Zero vertices empties the line before the route is drawn again from the start.
		an.positionCount = 0;
		currentWaypoint = 0;
		lineIdx = 0;
		wavePointIndex = 0;


		transform.position = new Vector3(28f,1f,12f);
		target = Waypoints.points[0];
		seeker = GetComponent<Seeker>();
		seeker.StartPath (transform.position, target.position, OnPathComplete);


	}
}
