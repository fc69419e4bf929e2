/*
 * Pans this transform across the XZ plane against the mouse drag motion, clamped to the xMin..xMax
 * and zMin..zMax box.
 */
using UnityEngine;

public class FollowFinger : MonoBehaviour
{
    private Vector3 delta = Vector3.zero;
    private Vector3 pos;
    public float xMin = 1.9f;
    public float xMax = 8.1f;
    public float zMin = -0.7f;
    public float zMax = 1.2f;
    public float speed = 3.5f;

    void Update()
    {
        // The press frame is skipped, so movement is read only on the frames where the button is
        // held.
        if (Input.GetMouseButtonDown(0))
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            delta = new Vector3(Input.GetAxis("Mouse X"), 0f, Input.GetAxis("Mouse Y"));
            pos = transform.position;
            // Moves opposite to the pointer: Mouse X 1, speed 3.5 and dt 0.02 shift x by -0.07.
            pos -= delta*speed*Time.deltaTime;
            pos.x = Mathf.Clamp(pos.x, xMin, xMax);
            pos.z = Mathf.Clamp(pos.z, zMin, zMax);
            transform.position = pos;
        }
    }
}
