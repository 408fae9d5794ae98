/*
 * Moves a character controller from axis input and turns a camera from mouse input, both in the
 * same Update. Input becomes a world-space direction only while the character is on the ground. In
 * the air, the last horizontal motion is kept and gravity keeps adding to the vertical speed.
 */
using UnityEngine;

public class KarakterKontrol : MonoBehaviour
{
    public CharacterController controller;
    public float speed = 10f;
    public float jumpHeight = 3f;
    public float gravity = -10f;
    public float jumpSpeed = 8f;

    private Vector3 moveDirection = Vector3.zero;
    private Vector3 velocity;

    public Transform cameraTransform;

    void Start()
    {
        if (controller == null)
        {
            Debug.LogError("Character Controller bileşeni ataması yapılmamış!");
        }
    }

    void Update()
    {
        // Input is read only on the ground, so in mid-air the horizontal velocity from the last
        // grounded frame carries on.
        if (controller.isGrounded)
        {
            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            // Converts the input into world space using this transform's rotation, so forward
            // follows the way the body faces.
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= speed;

            if (Input.GetButton("Jump"))
            {
                moveDirection.y = jumpSpeed;
            }
        }

        // Gravity is negative, a pull downward, so adding it lowers the vertical speed each frame.
        moveDirection.y += gravity * Time.deltaTime;

        controller.Move(moveDirection * Time.deltaTime);

        CameraControl();
    }

    void CameraControl()
    {
        // Mouse movement is scaled by the walking speed field, so changing speed also changes look
        // sensitivity.
        float mouseX = Input.GetAxis("Mouse X") * speed * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * speed * Time.deltaTime;

        cameraTransform.Rotate(-mouseY, mouseX, 0);

        // Pitching and turning together can add some roll; setting z to zero removes it each
        // frame.
        cameraTransform.eulerAngles = new Vector3(cameraTransform.eulerAngles.x, cameraTransform.eulerAngles.y, 0);
    }
}
