/*
 * Keeps this object turned toward the player camera on the horizontal plane. It moves toward the
 * camera only while it lies more than 90 degrees away from the camera's flattened forward
 * direction.
 */
using UnityEngine;

public class LookAtMeBehavior : MonoBehaviour
{
    public Transform playerCamera;
    public float speed = 5f;

    void Update()
    {
        // The target uses this object's own height, so LookAt turns it without tilting it.
        Vector3 modifiedTarget = new Vector3(playerCamera.position.x, transform.position.y, playerCamera.position.z);
        transform.LookAt(modifiedTarget);

        Vector3 playerToCube = transform.position - playerCamera.position;
        playerToCube.y = 0;
        Vector3 cameraForward = playerCamera.forward;
        cameraForward.y = 0;

        float angle = Vector3.Angle(playerToCube, cameraForward);
        if (angle > 90)
        {
            // MoveTowards never overshoots, so the object stops at the camera's position.
            transform.position = Vector3.MoveTowards(transform.position, playerCamera.position, speed * Time.deltaTime);
        }
    }
}
