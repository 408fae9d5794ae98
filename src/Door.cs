/*
 * Teleports the player through a doorway to one of two destinations, chosen from this door's
 * number and the anomaly flags of two Wall objects. OnTriggerEnter maps the player's position into
 * this door's local space and applies it again at the chosen destination, so the player keeps the
 * same offset within the doorway. TeleportPlayer then moves the player either at once or behind a
 * FadeScene fade. After a wrong door, both walls restore their boxes, and in every case
 * ReactivateGates turns both walls and their gates back on. isTeleporting ignores new triggers
 * until a move has finished.
 */
using System.Collections;
using UnityEngine;

public class Door : MonoBehaviour
{
    public Wall wall1;
    public Wall wall2;
    public Transform player;
    public int doorNumber;
    private CharacterController playerController;
    /// <summary>
    /// Set in TeleportPlayer and cleared only when the move completes, so triggers entered during a
    /// fade are ignored.
    /// </summary>
    private bool isTeleporting = false;
    public Transform correctDestination;
    public Transform incorrectDestination;
    public bool useFadeEffect = true;
    public float entranceWidth = 2f; 

    void Start()
    {
 
        // Looked up once here; TeleportPlayer does nothing while this is null.
        playerController = player.GetComponent<CharacterController>();

        if (playerController == null)
        {
            Debug.LogError("Player nesnesinde Character Controller bileşeni bulunamadı!");
        }
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("Player") && !isTeleporting)
        {

            if (wall1 == null || wall2 == null)
            {
                Debug.LogError("Wall referansları ayarlanmamış!");
                return;
            }

            // This is true only when doorNumber is 1 and at least one wall reports an anomaly;
            // every other case sends the player to incorrectDestination.
            bool isCorrectDoor = (wall1.AnomalyDetected && doorNumber == 1) ||
                                 (wall2.AnomalyDetected && doorNumber == 1);

            Transform chosenDestination = isCorrectDoor ? correctDestination : incorrectDestination;

            // Going into local space and back keeps the player's position relative to the door: a
            // player 0.5 units left of this door's center arrives 0.5 units left of the
            // destination's center, rotated to match the destination.
            Vector3 relativePosition = transform.InverseTransformPoint(other.transform.position);
            Vector3 targetPosition = chosenDestination.TransformPoint(relativePosition);

            TeleportPlayer(targetPosition, isCorrectDoor);

            // Only a wrong door puts the boxes back; after a correct door they stay where they
            // are.
            if (!isCorrectDoor)
            {

                wall1.ResetAnomalies();
                wall2.ResetAnomalies();
            }

            StartCoroutine(ReactivateGates());
        }
    }

    IEnumerator ReactivateGates()
    {
        // Yielding hands the reactivation to a later coroutine step instead of running it inside
        // the trigger callback.
        yield return new WaitForSeconds(0f);

        if (wall1 != null && wall2 != null)
        {
            wall1.ActivateGate();
            wall2.ActivateGate();
            wall1.ActivateWall();
            wall2.ActivateWall();
        }
    }

    void TeleportPlayer(Vector3 newPosition, bool isCorrectDoor)
    {
        if (playerController != null && !isTeleporting)
        {
            isTeleporting = true;

            if (useFadeEffect)
            {
                StartCoroutine(SmoothTeleport(newPosition, isCorrectDoor));
            }
            else
            {
                ImmediateTeleport(newPosition);
            }
        }
    }

    IEnumerator SmoothTeleport(Vector3 newPosition, bool isCorrectDoor)
    {
        float fadeOutTime = 0.5f;
        float fadeInTime = 0.5f;

        // The fade runs in its own coroutine, and the wait below matches its length so the move
        // happens once the screen is black.
        StartCoroutine(FadeScene.instance.StartFade(Color.black, fadeOutTime));

        yield return new WaitForSeconds(fadeOutTime);

        // The controller is switched off around the direct position write so it cannot override
        // the move; switching it back on lets it continue from the new spot.
        playerController.enabled = false;
        player.transform.position = newPosition;
        playerController.enabled = true;

        StartCoroutine(FadeScene.instance.StartFade(Color.clear, fadeInTime));

        yield return new WaitForSeconds(fadeInTime);
        isTeleporting = false;
    }

    void ImmediateTeleport(Vector3 newPosition)
    {
        playerController.enabled = false;
        player.transform.position = newPosition;
        playerController.enabled = true;
        isTeleporting = false;
    }
}
