/*
 * Collects this object's children, in hierarchy order, into a static array during Awake.
 */
using UnityEngine;
using Pathfinding;

[System.Serializable]
public class Waypoints : MonoBehaviour
{
	public static Transform[] points;
	
	public virtual void Awake () {
		Waypoints.points = new Transform[transform.childCount];
		for (var i = 0; i < Waypoints.points.Length; i++) {
			Waypoints.points[i] = transform.GetChild(i);
		}
	}
}
