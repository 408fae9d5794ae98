/*
 * Moves the attached CharacterController from axis input. Left Shift selects sprint speed and Jump
 * sets an upward speed, but both take effect only while the character is grounded. Gravity is a
 * positive amount subtracted from the vertical speed every frame.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerMovement : MonoBehaviour
{
    public float speed = 6f;
    public float sprintSpeed = 12f;
    public float jumpSpeed = 8f;
    public float gravity = 20f;

    private CharacterController controller;
    private Vector3 moveDirection = Vector3.zero;

    void Start()
    {
        controller = GetComponent<CharacterController>();
    }

    void Update()
    {
        // Speed and direction are fixed on the last grounded frame and carried through the air.
        if (controller.isGrounded)
        {
            float currentSpeed = speed;
            if (Input.GetKey(KeyCode.LeftShift))
            {
                currentSpeed = sprintSpeed;
            }

            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= currentSpeed;

            if (Input.GetButton("Jump"))
            {
                moveDirection.y = jumpSpeed;
            }
        }

        // With gravity 20 and jumpSpeed 8, the upward speed reaches zero after 0.4 seconds.
        moveDirection.y -= gravity * Time.deltaTime;

        // moveDirection is a velocity, so it is multiplied by frame time to get this frame's
        // movement.
        controller.Move(moveDirection * Time.deltaTime);
    }
}
