/*
 * Orbits the camera around the world origin while a mouse button is held. Horizontal mouse motion
 * is raised to the power 1.5, so fast drags turn more than proportionally. The built-up velocity
 * decays every frame, height is clamped to the range -5 to 10, and the camera looks at (0, 1, 0)
 * each frame.
 */
using UnityEngine;

[System.Serializable]
public class cameraRotate : MonoBehaviour
{
    private Vector2 rotationVelocity;

    public virtual void Update()
    {
        if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            rotationVelocity.x += Mathf.Pow(Mathf.Abs(Input.GetAxis("Mouse X")), 1.5f) * Mathf.Sign(Input.GetAxis("Mouse X"));
            rotationVelocity.y -= Input.GetAxis("Mouse Y") * 0.04f;
        }
        Vector3 raisedPosition = transform.position;
        raisedPosition.y += rotationVelocity.y;
        transform.position = raisedPosition;
        transform.RotateAround(Vector3.zero, Vector3.up, rotationVelocity.x);
        rotationVelocity = Vector2.Lerp(rotationVelocity, Vector2.zero, (Time.deltaTime * 10));
        Vector3 clampedPosition = transform.position;
        clampedPosition.y = Mathf.Clamp(clampedPosition.y, -5f, 10f);
        transform.position = clampedPosition;
        transform.LookAt(new Vector3(0f, 1f, 0f));
    }
}
