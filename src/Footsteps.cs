/*
 * Plays a walking or a sprinting sound while the character controller is grounded and moving
 * sideways faster than a threshold, and stops both sounds otherwise. Holding Left Shift selects
 * the sprint source, and starting one source stops the other first. A sound starts only when it is
 * not already playing and the cooldown since the last start has passed.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Footsteps : MonoBehaviour
{
    public AudioSource footstepsSound;
    public AudioSource sprintSound;
    public AudioMixerGroup footstepsMixerGroup;
    public AudioMixerGroup sprintMixerGroup;
    private CharacterController characterController;
    public float speedThreshold = 0.1f;
    public float soundCooldown = 1.5f;
    private float lastSoundTime;

    void Start()
    {
        characterController = GetComponent<CharacterController>();
    }

    void Update()
    {
        // Vertical velocity is dropped so falling or jumping does not count as walking speed.
        float speed = new Vector3(characterController.velocity.x, 0f, characterController.velocity.z).magnitude;

        if (characterController.isGrounded && speed > speedThreshold)
        {
            // With soundCooldown 1.5, after a start at time 10 no sound can start before time
            // 11.5, even if the player switches between walking and sprinting.
            if (Time.time - lastSoundTime >= soundCooldown)
            {
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    if (!sprintSound.isPlaying)
                    {
                        footstepsSound.Stop();
                        sprintSound.Play();
                        lastSoundTime = Time.time;
                    }

                    // The mixer group is set on every eligible frame, whether or not playback
                    // started.
                    sprintSound.outputAudioMixerGroup = sprintMixerGroup;
                }
                else
                {
                    if (!footstepsSound.isPlaying)
                    {
                        sprintSound.Stop();
                        footstepsSound.Play();
                        lastSoundTime = Time.time;
                    }

                    footstepsSound.outputAudioMixerGroup = footstepsMixerGroup;
                }
            }
        }
        else
        {
            footstepsSound.Stop();
            sprintSound.Stop();
        }
    }
}
