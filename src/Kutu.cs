/*
 * Records each box's starting position in Start and provides a static helper that swaps the
 * positions of two different, randomly chosen boxes in a list. With fewer than two boxes the
 * helper does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Kutu : MonoBehaviour
{
    public Vector3 initialPosition;

    void Start()
    {
        // Stored here so that Wall.ResetAnomalies can move the box back later.
        initialPosition = transform.position;
    }

    public static void SwapPositions(List<Kutu> kutular)
    {
        if (kutular.Count >= 2)
        {

            int randomIndex1 = Random.Range(0, kutular.Count);
            int randomIndex2;

            // Draws again until the two indices differ; with two boxes each draw has a 50 percent
            // chance of matching.
            do
            {
                randomIndex2 = Random.Range(0, kutular.Count);
            } while (randomIndex1 == randomIndex2);


            Vector3 tempPosition = kutular[randomIndex1].transform.position;
            kutular[randomIndex1].transform.position = kutular[randomIndex2].transform.position;
            kutular[randomIndex2].transform.position = tempPosition;
        }
    }
}
