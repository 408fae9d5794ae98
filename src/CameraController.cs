/*
 * First-person mouse look: vertical mouse movement pitches this transform, clamped to plus or
 * minus 90 degrees, and horizontal movement turns the player body, with the cursor locked from
 * Start.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform playerBody;
    public float mouseSensitivity = 100f; // Bu değeri inspectorde de ayarlayabilirsiniz

    private float xRotation = 0f;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    void Update()
    {
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

        // Subtracting makes upward mouse movement give a negative pitch, which tilts the view up.
        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        // Pitch is rebuilt from xRotation every frame instead of being read back from the
        // transform, so the clamp always holds.
        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        playerBody.Rotate(Vector3.up * mouseX);
    }
}
