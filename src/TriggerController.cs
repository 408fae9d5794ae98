/*
 * Decides once at Start, with a 55 percent chance, whether there is an anomaly. When the player
 * enters the trigger, it shows both doors and resolves the choice through ChooseDoor. A choice is
 * right when the anomaly flag equals the chosen door; otherwise the player is moved to
 * teleportLocation. ChooseDoor hides both doors again at the end.
 */
using UnityEngine;

public class TriggerController : MonoBehaviour
{
    public GameObject trueDoor;
    public GameObject falseDoor;
    public Transform teleportLocation;
    private bool hasAnomaly;

    void Start()
    {
        SetAnomaly(); 
        trueDoor.SetActive(false);
        falseDoor.SetActive(false); 
    }

    void SetAnomaly()
    {
        float randomChance = Random.Range(0f, 100f);
        // Draws a value between 0 and 100, so the strict test against 55 gives about a 55 percent
        // chance.
        hasAnomaly = randomChance < 55f; 
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {

            trueDoor.SetActive(true);
            falseDoor.SetActive(true);

            // Always passes true, so the result depends only on hasAnomaly: with an anomaly the
            // choice is right, and without one the player is sent back.
            ChooseDoor(other, true); 
        }
    }

    public void ChooseDoor(Collider other, bool choosingTrueDoor)
    {
        if (hasAnomaly == choosingTrueDoor)
        {
            Debug.Log("Doğru kapı seçildi. İleri!");
           
        }
        else
        {
            Debug.Log("Yanlış kapı seçildi. Başlangıca dönülüyor.");
            other.transform.position = teleportLocation.position; 
        }

        trueDoor.SetActive(false);
        falseDoor.SetActive(false);  
    }
}
