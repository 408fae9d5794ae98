/*
 * Mouse look using raw, unsmoothed axes: it pitches this transform within plus or minus 80 degrees
 * and turns the body transform.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    /// <summary>
    /// Range limits only the Inspector slider; values set from code are not clamped.
    /// </summary>
    [Range(50, 500)]
    public float sens;
    public Transform body;

    float xRot = 0f;

    void Update()
    {
        float mouseX = Input.GetAxisRaw("Mouse X") * sens * Time.deltaTime;
        float mouseY = Input.GetAxisRaw("Mouse Y") * sens * Time.deltaTime;

        xRot -= mouseY;
        xRot = Mathf.Clamp(xRot, -80f, 80f);

        transform.localRotation = Quaternion.Euler(xRot, 0f, 0f);
        body.Rotate(Vector3.up * mouseX);
    }
}
