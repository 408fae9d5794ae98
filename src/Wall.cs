/*
 * A trigger wall that, when the player enters it while it is active, decides at random whether
 * there is an anomaly and, if so, swaps one pair of its boxes. It then switches off both itself
 * and its paired wall. Door reads AnomalyDetected to choose a destination, calls ResetAnomalies to
 * put the boxes back where Kutu recorded them, and later turns the walls and gates back on.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wall : MonoBehaviour
{
    private bool anomalyDetected = false;
    private Collider wallCollider;

    public List<Kutu> kutular;
    public GameObject gate1;
    public GameObject gate2;
    public Wall otherWall;


    public bool AnomalyDetected
    {
        get { return anomalyDetected; }
        set { anomalyDetected = value; }
    }

    void Start()
    {
        wallCollider = GetComponent<Collider>();
        gameObject.SetActive(true);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && gameObject.activeSelf)
        {
            // With int arguments Random.Range returns 0 to 9, and 0 through 8 pass the test, so
            // the anomaly chance is 9 in 10.
            anomalyDetected = Random.Range(0, 10) < 8.5;

            if (anomalyDetected)
            {
                Debug.Log("Anomali var! Dikkatli olun!");
                SwapRandomPair();
            }
            else
            {
                Debug.Log("Anomali yok. Güvenli geçiş.");
            }

            // Switching both walls off means the roll happens once per pass; neither wall can roll
            // again until Door turns them back on.
            DeactivateBothWalls();
        }
    }

    void SwapRandomPair()
    {
        if (kutular.Count >= 2)
        {
            // Uses only even starting indices, so the pairs are fixed: with 5 boxes, Count / 2 is
            // 2, index1 is 0 or 2, and the fifth box is never swapped.
            int index1 = Random.Range(0, kutular.Count / 2) * 2;
            int index2 = index1 + 1;

            Vector3 tempPosition = kutular[index1].transform.position;
            kutular[index1].transform.position = kutular[index2].transform.position;
            kutular[index2].transform.position = tempPosition;
        }
    }

    public void ActivateGate()
    {
        gate1.SetActive(true);
        gate2.SetActive(true);
    }

    public void ActivateWall()
    {
        gameObject.SetActive(true);
    }

    public void DeactivateBothWalls()
    {
        gameObject.SetActive(false);
        if (otherWall != null)
        {
            otherWall.gameObject.SetActive(false);
        }
    }

    public void ResetAnomalies()
    {
        anomalyDetected = false;

        // Each box returns to the position its Kutu recorded in Start.
        foreach (Kutu kutu in kutular)
        {
            kutu.transform.position = kutu.initialPosition;
        }

        Debug.Log("Tüm anomaliler sıfırlandı.");
    }
}
