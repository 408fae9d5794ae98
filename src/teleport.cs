/*
 * Moves the player to the destination when a collider tagged Player enters this trigger, switching
 * the player object off while it is moved.
 */
using UnityEngine;

public class teleport : MonoBehaviour
{
    public Transform player;
    public Transform destination;
    public GameObject playerg;


    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Switching the object off also disables its components, so none of them act on its
            // position while it changes.
            playerg.SetActive(false);
            player.position = destination.position;
            playerg.SetActive(true);        
        }
    }

}
