/*
 * On Awake, replaces the static nodes array with this object's direct children, in hierarchy
 * order, so other scripts can read them by index.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PathNodes : MonoBehaviour {
	public static Transform[] nodes;
	
	public virtual void  Awake (){
		nodes = new Transform[transform.childCount];
		for (int i = 0; i < nodes.Length; i++)
			nodes[i] = transform.GetChild (i);
	}
}
