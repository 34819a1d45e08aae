/*
 * Walks the enemy through the shared Waypoints list, asking the Seeker for a path to each waypoint
 * in turn and following that path's points. When a path runs out it requests one to the next
 * waypoint, and past the last waypoint EndPath takes lives and removes the enemy. Nothing moves
 * until OnPathComplete stores a path that came back without an error.
 */
using UnityEngine;
using Pathfinding;
using UnityScript.Lang;

[RequireComponent(typeof(Enemy))]
[System.Serializable]
public class EnemyMovement : MonoBehaviour
{
    private Transform target;
    private int wavePointIndex;
    private Enemy enemy;
    public Seeker seeker;
    public Path path;
    public int currentWaypoint;
    public BuildManager buildManager;

    public virtual void Start()
    {
        enemy = GetComponent<Enemy>();
        target = Waypoints.points[0];
        seeker = GetComponent<Seeker>();

        seeker.StartPath(transform.position, target.position, OnPathComplete);
        buildManager = BuildManager.instance;
    }

    public virtual void Update()
    {
        if (path == null) return;

        if (currentWaypoint >= path.vectorPath.Count)
        {
            currentWaypoint = 0;
            GetNextWayPoint();
        }
        var dir = (path.vectorPath[currentWaypoint] - transform.position).normalized * enemy.speed * Time.deltaTime;

        Quaternion _lookNewWaypoint = Quaternion.LookRotation(dir);
        // The enemy turns only part of the way toward its movement direction each frame and keeps
        // just the yaw, so it stays upright.
        Vector3 _rotationNewWaypoint = Quaternion.Lerp(transform.rotation, _lookNewWaypoint, Time.deltaTime * 10).eulerAngles;
        transform.rotation = Quaternion.Euler(0f, _rotationNewWaypoint.y, 0f);

        transform.Translate(dir, Space.World);

        // Coming within 0.4 units of a point counts as reaching it.
        if (Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]) <= 0.4f)
            currentWaypoint++;

        enemy.speed = enemy.startSpeed;
    }

    public virtual void GetNextWayPoint()
    {
        if (wavePointIndex >= Waypoints.points.Length - 1)
        {
            EndPath();
            return;
        }
        wavePointIndex++;
        target = Waypoints.points[wavePointIndex];

        seeker.StartPath(seeker.transform.position, target.position, OnPathComplete);
    }

    public virtual void EndPath()
    {
        if (enemy.isBoss)
        {
            // A boss costs three lives and any other enemy costs one.
            PlayerStats.Lives -= 3;
            buildManager.AddToConsole("3 Lives Lost (Boss)", "red");
        }
        else
        {
            PlayerStats.Lives -= 1;
            buildManager.AddToConsole("1 Life Lost", "red");
        }
        enemy.reachedEnd = true;
        Destroy(gameObject);
        WaveSpawner.EnemiesAlive--;
    }

    public virtual void OnPathComplete(Path p)
    {
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }
}
