/*
 * Pans and zooms the camera by touch, or by keyboard and scroll wheel, and clamps the position
 * into the min/max box on every axis after each move. Once the game is over, Update disables this
 * component. It skips input while a turret is being dragged, so the drag gesture does not also
 * move the view. Touch handling is used only when the device reports touch support and the build
 * is not WebGL.
 */
using UnityEngine;

[System.Serializable]
public class CameraController : MonoBehaviour
{
    public float panSpeed = 25f;
    public float panBorderThickness = 10f;
    public float scrollSpeed = 2f;
    public BuildManager buildManager;
    [Header("Touch Attributes")]
    public float touchSpeed = 2f;
    public float zoomTouchSpeed = 5f;
    /// <summary>
    /// This is the finger that began the current one-finger pan; moves by any other finger are
    /// ignored.
    /// </summary>
    private int panFingerId;
    /// <summary>
    /// This becomes true once a two-finger gesture has a stored baseline, so the first frame of a
    /// pinch only records positions.
    /// </summary>
    private bool wasZoomingLastFrame;
    private Vector2[] lastZoomPositions;
    private Vector3 lastPanPosition;
    [Header("Distances")]
    public float minY = 10f;
    public float maxY = 50f;
    public float minX = -25f;
    public float maxX = 25f;
    public float minZ = 20f;
    public float maxZ = 85f;

    public virtual void Start()
    {
        buildManager = BuildManager.instance;
    }

    public virtual void Update()
    {
        if (GameManager.GameIsOver)
        {
            enabled = false;
        }
        else
        {
            if (BuildManager.beingDragged)
                return;
            if (Input.touchSupported && Application.platform != RuntimePlatform.WebGLPlayer)
            {
                HandleTouch();
            }
            else
            {
                HandleKeyboard();
            }
        }
    }

    public virtual void HandleTouch()
    {
        int touchCount = Input.touchCount;
        if (touchCount == 1)
        {
            wasZoomingLastFrame = false;
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                lastPanPosition = touch.position;
                panFingerId = touch.fingerId;
            }
            else
            {
                if ((touch.fingerId == panFingerId) && (touch.phase == TouchPhase.Moved))
                {
                    // Screen movement is mapped to world x and z with the sign flipped, so the
                    // view follows the finger. A 10 pixel move to the right with touchSpeed 2 at
                    // 0.02 seconds shifts x by +0.4.
                    transform.Translate((lastPanPosition.x - touch.position.x) * -touchSpeed * Time.deltaTime, 0, (lastPanPosition.y - touch.position.y) * -touchSpeed * Time.deltaTime, Space.World);
                    lastPanPosition = touch.position;
                    Vector3 position = transform.position;
                    position.y = Mathf.Clamp(position.y, minY, maxY);
                    position.x = Mathf.Clamp(position.x, minX, maxX);
                    position.z = Mathf.Clamp(position.z, minZ, maxZ);
                    transform.position = position;
                }
            }
        }
        else
        {
            if (touchCount == 2)
            {
                Vector2[] currentZoomPositions = new Vector2[2] { Input.GetTouch(0).position, Input.GetTouch(1).position };
                if (!wasZoomingLastFrame)
                {
                    lastZoomPositions = currentZoomPositions;
                    wasZoomingLastFrame = true;
                }
                else
                {
                    float currentDistance = Vector2.Distance(currentZoomPositions[0], currentZoomPositions[1]);
                    float lastDistance = Vector2.Distance(lastZoomPositions[0], lastZoomPositions[1]);
                    float delta = currentDistance - lastDistance;
                    // Spreading the fingers gives a positive delta and lowers y, which zooms in;
                    // pinching them together raises y.
                    if (delta != 0)
                    {
                        Vector3 position = transform.position;
                        position.y -= delta * zoomTouchSpeed * Time.deltaTime;
                        position.y = Mathf.Clamp(position.y, minY, maxY);
                        position.x = Mathf.Clamp(position.x, minX, maxX);
                        position.z = Mathf.Clamp(position.z, minZ, maxZ);
                        transform.position = position;
                    }
                    lastZoomPositions = currentZoomPositions;
                }
            }
            else
            {
                // Any other finger count ends the pinch, so the next two-finger gesture starts
                // with a fresh baseline.
                wasZoomingLastFrame = false;
            }
        }
    }

    public virtual void HandleKeyboard()
    {
        // The keys map to inverted world axes: s moves +z, w moves -z, a moves +x and d moves -x.
        if (Input.GetKey("s"))
        {
            transform.Translate(Vector3.forward * panSpeed * Time.deltaTime, Space.World);
        }

        if (Input.GetKey("w"))
        {
            transform.Translate(Vector3.back * panSpeed * Time.deltaTime, Space.World);
        }

        if (Input.GetKey("a"))
        {
            transform.Translate(Vector3.right * panSpeed * Time.deltaTime, Space.World);
        }

        if (Input.GetKey("d"))
        {
            transform.Translate(Vector3.left * panSpeed * Time.deltaTime, Space.World);
        }
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        Vector3 pos = transform.position;
        // The scroll value is scaled by 1000, so a scroll of 0.1 with scrollSpeed 2 at 0.02
        // seconds lowers y by 4 before clamping.
        pos.y -= scroll * 1000 * scrollSpeed * Time.deltaTime;
        pos.y = Mathf.Clamp(pos.y, minY, maxY);
        pos.x = Mathf.Clamp(pos.x, minX, maxX);
        pos.z = Mathf.Clamp(pos.z, minZ, maxZ);
        transform.position = pos;
    }
}
