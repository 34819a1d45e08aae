/*
 * Tints the tile with hoverColor while the mouse is over it, unless the pointer is on UI, and
 * restores the start color on exit. On touch devices, Update restores the color whenever there are
 * zero, or three or more, touches. A click logs only when a turret is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Boo.Lang;

[System.Serializable]
public class NodeOriginal : MonoBehaviour {

	public Color hoverColor;
	private Renderer rend;
	private Color startColor;
	private GameObject turret;

	public Vector3 positionOffset;

	public BuildManager buildManager;

	Vector3 lastPanPosition;

	bool isMobile = false;

	// Use this for initialization
	public virtual void  Start () {
		rend = GetComponent<Renderer>();
		startColor = rend.material.color;

		buildManager = BuildManager.instance;

		// This uses the same touch detection as Node: touch support outside WebGL.
		if (Input.touchSupported && Application.platform != RuntimePlatform.WebGLPlayer)
		{
			isMobile = true;
		}

	}

	public virtual void  Update () {
		if (isMobile)
		{
			HandleTouch();
		}
	}

	public virtual void  HandleTouch (){
		var touchCount = Input.touchCount;

		switch (touchCount){
			case 1:   // single touch.  Most devices are single touch, so this case MUST be present
				return;
			case 2:
				// Two finger touch
				return;
		}

		rend.material.color = startColor;

	}
	
	public virtual void  OnMouseEnter () {

		if (EventSystem.current.IsPointerOverGameObject())
			return;

		rend.material.color = hoverColor;

	}
	
	public virtual void  OnMouseExit () {
		rend.material.color = startColor;
	}
	

	public virtual void  OnMouseDown () {
		if (EventSystem.current.IsPointerOverGameObject())
			return;
		if (turret != null)
		{
			Debug.Log("test");
		}
	}
}
