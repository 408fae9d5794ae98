/*
 * A MonoBehaviour whose Start and Update methods both have empty bodies.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EscVolumeSettings : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }
}
