/*
 * Mouse deltas accumulate into absolute pitch and yaw on the transform; axis input then moves it
 * along its facing.
 */
using UnityEngine;

[System.Serializable]
public class Fly : MonoBehaviour
{
    public float speed;
    public float hoverDistance;
    public float rotateSpeed;
    Vector3 rotation;
    public int div;

    public Fly()
    {
        speed = 10f;
        hoverDistance = 5f;
        rotateSpeed = 10f;
        rotation = Vector3.zero;
        div = 2;
    }
    public virtual void LateUpdate()
    {
        // Camera rotation
        rotation.y = rotation.y + Input.GetAxis("Mouse X") * rotateSpeed / div;
        // Subtracted so pushing the mouse up pitches the view up.
        rotation.x = rotation.x - Input.GetAxis("Mouse Y") * rotateSpeed / div;
        transform.eulerAngles = rotation;

        // Moving around
        transform.Translate(Input.GetAxis("Horizontal") * Time.deltaTime * speed, 0f, Input.GetAxis("Vertical") * Time.deltaTime * speed);
    }
}
