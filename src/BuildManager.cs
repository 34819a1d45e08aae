/*
 * Tracks what the player is about to build or has selected, and runs a shared on-screen message
 * area. Selecting a blueprint clears the node selection and selecting a node clears the blueprint,
 * so at most one of the two is active. Selecting a node that holds a turret draws a circle of that
 * turret's range with the LineRenderer. AddToConsole pushes disableTextTime three seconds ahead,
 * and Update shows the text until then and clears it afterwards. A drag build ends in
 * BuildNodeEndDrag, which builds on the hovered node and restores the shop UI.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BuildManager : MonoBehaviour
{
    private TurretBlueprint turretToBuild;
    private Node selectedNode;
    [System.NonSerialized]
    public static BuildManager instance;
    public GameObject buildEffect;
    public NodeUI nodeUI;
    public GameObject sellEffect;
    public Text errorText;
    [System.NonSerialized]
    public static float disableTextTime;
    public int lineCount;
    public TurretDamageInfo turretDamageInfo;
    [System.NonSerialized]
    public static bool beingDragged;
    public Node curHoveredNode;
    public Node offsetNode;
    public bool canBuildFromDrag;
    public GameObject Shop;
    public GameObject cancelDragUI;
    public GameObject EnemyPath;
    [Range(0, 50)]
    public int segments = 50;
    public LineRenderer line;
    public float xradius;
    public float yradius;

    public virtual void Awake()
    {
        if (instance != null)
            Debug.LogError("More than one BuildManager in scene!");
        instance = this;
    }

    public virtual bool CanBuild
    {
        get
        {
            return turretToBuild != null;
        }
    }

    public virtual bool HasMoney
    {
        get
        {
            // The player can afford the turret when money is at least its cost, so cost 100 with
            // money 100 passes; with no blueprint selected the result is false.
            return turretToBuild != null && !(PlayerStats.Money < turretToBuild.cost);
        }
    }

    public virtual void SelectTurretToBuild(TurretBlueprint turret)
    {
        turretToBuild = turret;
        DeselectNode();
    }

    public virtual void SelectNode(Node node)
    {
        // Selecting the node that is already selected toggles the selection off.
        if (selectedNode == node)
        {
            DeselectNode();
            return;
        }

        selectedNode = node;
        turretToBuild = null;
        nodeUI.SetTarget(node);
        turretDamageInfo.SetTarget(node);

        if (node.turret != null)
        {
            EnableRadiusSel();
            line = GetComponent<LineRenderer>();
            // One extra vertex lets the last point land on the first angle and close the circle;
            // with 50 segments the angles run 20, 27.2, and so on up to 380 degrees.
            line.SetVertexCount(segments + 1);
            line.useWorldSpace = false;
            CreatePoints(selectedNode, node.turret.gameObject.GetComponent<Turret>().range);
        }
        else
        {
            DisableRadiusSel();
        }
    }

    public virtual void DeselectNode()
    {
        selectedNode = null;
        DisableRadiusSel();
        nodeUI.Hide();
        turretDamageInfo.Hide();
    }

    public virtual TurretBlueprint GetTurretToBuild()
    {
        return turretToBuild;
    }

    public virtual void AddToConsole(string error, string textColor)
    {
        // This is static, so every message from any caller extends the same three-second display
        // window.
        disableTextTime = Time.time + 3;
        lineCount++;
        error = error + "\n";
        // Each message adds one line; the fourth replaces the whole text with itself and resets
        // the count to 1, so no more than three lines show at once.
        if (lineCount > 3)
        {
            errorText.text = "<color=" + textColor + ">" + error + "</color>";
            lineCount = 1;
        }
        else
        {
            errorText.text = errorText.text + "<color=" + textColor + ">" + error + "</color>";
        }
    }

    public virtual void Update()
    {
        if (Time.time <= disableTextTime)
        {
            errorText.gameObject.SetActive(true);
        }
        else
        {
            errorText.gameObject.SetActive(false);
            errorText.text = string.Empty;
        }
    }

    public virtual void ClearConsole()
    {
        lineCount = 0;
        errorText.text = string.Empty;
    }

    public virtual void DeselectTurret()
    {
        turretToBuild = null;
        beingDragged = false;
    }

    public virtual void CreatePoints(Node node, float range)
    {
        float x;
        float z;
        float angle = 20f;
        for (int i = 0; i < (segments + 1); i++)
        {
            // Sin feeds x and Cos feeds z, so angle 0 points along +z from the node; each point
            // sits at height 1.5.
            x = (Mathf.Sin(Mathf.Deg2Rad * angle) * range) + node.transform.position.x;
            z = (Mathf.Cos(Mathf.Deg2Rad * angle) * range) + node.transform.position.z;

            line.SetPosition(i, new Vector3(x, 1.5f, z));

            angle += (360f / segments);
        }
    }

    public virtual void DisableRadiusSel()
    {
        line.enabled = false;
    }

    public virtual void EnableRadiusSel()
    {
        line.enabled = true;
    }

    public virtual void BuildNodeEndDrag()
    {
        // Only a drag that had a valid build spot clears the enemy path preview.
        if (canBuildFromDrag)
        {
            EnemyPath.GetComponent<LinePath>().ClearPath();
        }
        beingDragged = false;
        canBuildFromDrag = false;
        if (curHoveredNode != null)
        {
            curHoveredNode.buildTurret();
        }
        // The shop is set back to its normal scale when the drag ends.
        this.Shop.gameObject.transform.localScale = new Vector3(1, 1, 1);
        cancelDragUI.SetActive(false);
    }
}
