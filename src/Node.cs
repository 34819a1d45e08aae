/*
 * Handles one buildable tile: hover tints, selecting an existing turret on click, and building,
 * upgrading and selling. Building creates the turret, puts the tile on layer 9, then asks the A*
 * graph whether each leg stays connected, from a fixed start through seven waypoints. If any leg
 * is blocked, the turret is destroyed and the layer restored. Money is taken only after the check
 * passes. While BuildManager reports a drag, Update tints the hovered tile and every tile in its
 * row or column.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Pathfinding;
using System.Collections.Generic;

[System.Serializable]
public class Node : MonoBehaviour {

	public Color hoverColor;
	public Color adjHoverColor;
	public Color notEnoughMoneyColor;
	private Renderer rend;
	private Color startColor;

	public Vector3 positionOffset;

	[HideInInspector]
	public GameObject turret;
	[HideInInspector]
	public TurretBlueprint turretBlueprint;
	[HideInInspector]
	public bool isUpgraded = false;

	public int startRound = 0;
	/// <summary>
	/// This is set per build attempt and stays true only while every path leg checked so far is
	/// open.
	/// </summary>
	private bool isValidPlacement;

	public BuildManager buildManager;

	Vector3 lastPanPosition;

	/// <summary>
	/// When set, this picks the touch branches in OnMouseDown and OnMouseUp and turns on
	/// HandleTouch.
	/// </summary>
	bool isMobile = false;
	private bool dragging = false;

	public AudioMaster audioMaster;

	
	public virtual void  Start () {
		rend = GetComponent<Renderer>();
		startColor = rend.material.color;

		buildManager = BuildManager.instance;
		audioMaster = AudioMaster.instance;

		// Touch mode needs touch support and a platform other than WebGL.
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

		// During a drag over a hovered node, that node gets hoverColor and any node with exactly
		// equal x or z gets adjHoverColor. With the hovered node at x=4, z=10, a node at x=4, z=2
		// is tinted and one at x=6, z=2 is reset. Outside a drag, the color is written back only
		// when it differs.
		if (BuildManager.beingDragged && buildManager.canBuildFromDrag && buildManager.curHoveredNode != null){
			if (transform.position.x == buildManager.curHoveredNode.transform.position.x || transform.position.z == buildManager.curHoveredNode.transform.position.z){
				if (this == buildManager.curHoveredNode){
					rend.material.color = hoverColor;
				}else{
					rend.material.color = adjHoverColor;
				}
			}else { rend.material.color = startColor; }
			
		}else if (rend.material.color != startColor){ rend.material.color = startColor;}
		
		
	}

	public virtual void  HandleTouch (){
		var touchCount = Input.touchCount;

		// With one or two touches this returns. With zero or three or more touches, the tile
		// resets to its start color.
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

		// Hovering over a UI element does not tint or register the tile behind it.
		if (EventSystem.current.IsPointerOverGameObject())
			return;

		// Every node's Update compares itself against this during a drag.
		buildManager.curHoveredNode = this;
		// The tint warns before a click when the player can't afford the chosen turret.
		if (buildManager.HasMoney){
			rend.material.color = hoverColor;
		}else{
			rend.material.color = notEnoughMoneyColor;
		}
    }
    
	public virtual void  OnMouseExit () {
		rend.material.color = startColor;
		// Clearing the hovered node stops the row and column tint on other nodes.
		buildManager.curHoveredNode = null;
	}

	

	public virtual void  OnMouseDown () {
		if (!isMobile)
		{
			if (EventSystem.current.IsPointerOverGameObject())
				return;
			if (IsPointerOverUIObject())
				return;
			// If there is a tower then select the node if it needs upgrading or selling
			if (turret != null)
			{
					// Only tiles with a turret are selected here. Empty tiles are handled on
					// release in OnMouseUp.
					buildManager.SelectNode(this);
			}
		}else{
			// Two-finger touches are ignored. With one finger, the press position is stored for
			// the pan check in OnMouseUp.
			var touchCount = Input.touchCount;

			switch (touchCount){
				case 2:
					// Two finger touch
					return;
        	}

			if (touchCount == 1)
			{
				if(EventSystem.current.IsPointerOverGameObject()){ return;}
				if (IsPointerOverUIObject()){ return; }
				var touch = Input.GetTouch(0);
				lastPanPosition = touch.position;
				
				if (turret != null)
				{
					buildManager.SelectNode(this);
				}

			}
		}
	}
	
	public virtual void  OnMouseUp () {
		if (!isMobile)
		{
			if (EventSystem.current.IsPointerOverGameObject())
				return;
			if (IsPointerOverUIObject())
				return;

			// Releasing on an empty tile clears any selection.
			if (turret == null)
			{
				buildManager.DeselectNode();
			}
		}else{
			var touchCount = Input.touchCount;

			switch (touchCount){
				case 2:
					// Two finger touch
					return;
        	}
			if (touchCount == 1)
			{
				if(EventSystem.current.IsPointerOverGameObject()){ return;}
				if (IsPointerOverUIObject()){ return; }
				var touch = Input.GetTouch(0);
				// A release more than 15 pixels left of, or below, the press counts as a pan and
				// keeps the selection. For example, a press at x=200 and a release at x=180 give
				// 20, so the method returns.
				if(lastPanPosition.x-touch.position.x > 15f){
					return ;
				}
				if (lastPanPosition.y-touch.position.y > 15f){
					return;
				}
				if (turret == null)
				{
					buildManager.DeselectNode();
				
				}


			}
		}


	}

    /// <summary>
    /// Places the BuildManager's chosen turret here. It stops when the pointer is over UI, when
    /// building isn't allowed, or when a turret already exists. After an attempt, it clears the
    /// chosen turret.
    /// </summary>
    public virtual void  buildTurret () {
		
        if (EventSystem.current.IsPointerOverGameObject())
            return;
		if (IsPointerOverUIObject())
			return;
        if (!buildManager.CanBuild)
            return;
        
        // Can build at that location and there is already a build there!
        if (turret != null){
			buildManager.AddToConsole("There is already a turret placed there!","red");
            return;
        }
        //Else build the turret
        BuildTurret(buildManager.GetTurretToBuild());
        buildManager.DeselectTurret();

    }

	public virtual Vector3 GetBuildPosition () {
		return transform.position + positionOffset;
	}
    public virtual void  BuildTurret ( TurretBlueprint blueprint  ){
        // The cost is checked before anything is created, so a failed check changes nothing.
        if (PlayerStats.Money < blueprint.cost){
			buildManager.AddToConsole("Not Enough Money to build that!","red");
            return;
        }
        // The turret is created before the path check and destroyed again if the check fails.
        GameObject _turret = Instantiate(blueprint.prefab,GetBuildPosition() + blueprint.GetPositionTransform(),Quaternion.identity);
        turret = _turret;
		// Layer 9 is set before the graph check and goes back to 8 if the check fails.
		gameObject.layer = 9;
        GraphUpdateObject tempUpdate = new GraphUpdateObject(gameObject.GetComponent<Collider>().bounds);
        isValidPlacement = true;

		// These are the nearest graph nodes to a fixed start point and to waypoints 0 to 6.
		// Waypoints.points needs at least seven entries, or the indexing throws.
		var firstTower = AstarPath.active.GetNearest((new Vector3 (28,0,12))).node;
		var firstWayPoint = AstarPath.active.GetNearest(Waypoints.points[0].position).node;
		var secondWayPoint = AstarPath.active.GetNearest(Waypoints.points[1].position).node;
		var thirdWayPoint = AstarPath.active.GetNearest(Waypoints.points[2].position).node;
		var fourthWayPoint = AstarPath.active.GetNearest(Waypoints.points[3].position).node;
		var fifthWayPoint = AstarPath.active.GetNearest(Waypoints.points[4].position).node;
		var sixthWayPoint = AstarPath.active.GetNearest(Waypoints.points[5].position).node;
		var seventhWayPoint = AstarPath.active.GetNearest(Waypoints.points[6].position).node;
		// Graph has been updated attempt to find a path from node to node, if it cannot with new pathfinding update - then block is placed
		// So in this case you have to test every path, instantiate the tower then revert directly after the test;

		if (!GraphUpdateUtilities.UpdateGraphsNoBlock (tempUpdate, firstTower, firstWayPoint, false)){isValidPlacement = false;}
		// A leg is tested only while every earlier leg passed, so the first blocked leg ends the
		// checks. With false as the last argument, a passing test keeps the graph update and a
		// blocking one reverts it.
		if (isValidPlacement) {if (!GraphUpdateUtilities.UpdateGraphsNoBlock (tempUpdate, firstWayPoint, secondWayPoint, false)){isValidPlacement = false;}}
		if (isValidPlacement) {if (!GraphUpdateUtilities.UpdateGraphsNoBlock (tempUpdate, secondWayPoint, thirdWayPoint, false)){isValidPlacement = false;}}
		if (isValidPlacement) {if (!GraphUpdateUtilities.UpdateGraphsNoBlock (tempUpdate, thirdWayPoint, fourthWayPoint, false)){isValidPlacement = false;}}
		if (isValidPlacement) {if (!GraphUpdateUtilities.UpdateGraphsNoBlock (tempUpdate, fourthWayPoint, fifthWayPoint, false)){isValidPlacement = false;}}
		if (isValidPlacement) {if ((!GraphUpdateUtilities.UpdateGraphsNoBlock (tempUpdate, fifthWayPoint, sixthWayPoint, false))){isValidPlacement = false;}}
		if (isValidPlacement) {if ((!GraphUpdateUtilities.UpdateGraphsNoBlock (tempUpdate, sixthWayPoint, seventhWayPoint, false))){isValidPlacement = false;}}
		
		
		// The cost and blueprint are recorded only for a valid placement. A rejected build leaves
		// the old blueprint, which is null on a fresh tile.
		if (isValidPlacement){
			
		PlayerStats.Money -= blueprint.cost;
        turretBlueprint = blueprint;

        GameObject _effect = (GameObject)Instantiate(buildManager.buildEffect, GetBuildPosition() , Quaternion.identity);
        // The effect object removes itself after 5 seconds.
        Destroy(_effect, 5f);
		
		audioMaster.PlayBuildAudio();
			
		}
		else{Destroy(turret);gameObject.layer = 8; buildManager.AddToConsole("Can't Build There! A Path is being blocked!","red"); }

		// This runs on both outcomes and refreshes the graph over this tile with whatever turret
		// and layer remain.
		AstarPath.active.UpdateGraphs(gameObject.GetComponent<Collider>().bounds);
    }

    
    public virtual void  UpgradeTurret () {
        // This needs turretBlueprint, which is set only by a successful build.
        if (PlayerStats.Money < turretBlueprint.upgradeCost){
			buildManager.AddToConsole("Not Enough Money to Upgrade!","red");
            return;
        }
        PlayerStats.Money -= turretBlueprint.upgradeCost;
        //Now destroy the old turret, then instantiate the upgraded in it's place
        Destroy(turret);
        GameObject _turret = Instantiate(turretBlueprint.upgradedPrefab,GetBuildPosition() + turretBlueprint.GetPositionTransform(),Quaternion.identity);
        turret = _turret;

        GameObject _effect = (GameObject)Instantiate(buildManager.buildEffect, GetBuildPosition() , Quaternion.identity);
        Destroy(_effect, 5f);
		audioMaster.PlayUpgradeAudio();
        // NodeUI reads this to show MAXED and disable further upgrades.
        isUpgraded = true;
        gameObject.layer = 9; // index for turret
		buildManager.AddToConsole("Building Upgraded!","yellow");

    }

    public virtual void  SellTurret () {
        // The refund is computed by the blueprint.
        PlayerStats.Money += turretBlueprint.GetSellAmount();
		audioMaster.PlaySellAudio();
        GameObject _effect = (GameObject)Instantiate(buildManager.sellEffect, GetBuildPosition(), Quaternion.identity);
        Destroy(_effect, 5f);


        Destroy(turret);
        // Clearing the blueprint makes the tile count as empty for the next build.
        turretBlueprint = null;
        isUpgraded = false; // Not upgraded anymore;
        gameObject.layer = 8; // index for not turret;
		buildManager.AddToConsole("Building Sold!","yellow");
		// Refreshes the graph over this tile now that the turret is gone and the layer is back to
		// 8.
		AstarPath.active.UpdateGraphs(gameObject.GetComponent<Collider>().bounds);
    }
	
	/// <summary>
	/// Raycasts every event-system target at the mouse position. Any hit at all counts as over UI.
	/// </summary>
	public virtual bool IsPointerOverUIObject() {
		// Get mouse position
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		// Raycast everything under that point
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
		
	}
	
	
	// Total damage done by this node's turret, displayed by the node UI.
	public virtual float GetTurretTotalDamage(){
		// This needs a turret on this tile that carries a Turret component.
		return turret.GetComponent<Turret>().turretTotalDamage;
	}
}
