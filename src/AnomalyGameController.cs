/*
 * Tracks a level counter and an anomaly flag, and reacts when this object reaches a start point or
 * an end point. Update polls both distances each frame, and CheckPlayerPosition sends each arrival
 * to one of four handlers depending on whether TriggerAnomaly has set the flag. Reaching the start
 * with no anomaly advances the level, while reaching it with an anomaly only clears the flag.
 * Reaching the end with an anomaly puts the level back to 1.
 */
using UnityEngine;

public class AnomalyGameController : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;

    /// <summary>
    /// Starts at 1; StartNextLevel increments it and ResetGame sets it back to 1.
    /// </summary>
    private int level = 1;
    /// <summary>
    /// Only TriggerAnomaly sets this; every handler except CompleteLevel clears it.
    /// </summary>
    private bool isInAnomaly = false;
    /// <summary>
    /// Holds whether the object was near each point on the previous frame.
    /// </summary>
    private bool wasAtStart = false;
    private bool wasAtEnd = false;

    void Update()
    {
        CheckPlayerPosition();
    }

    /// <summary>
    /// Runs every frame; each check fires once each time the object comes within 1 unit of a point.
    /// </summary>
    void CheckPlayerPosition()
    {
        float distanceToStart = Vector3.Distance(transform.position, startPoint.position);
        float distanceToEnd = Vector3.Distance(transform.position, endPoint.position);

        if (distanceToStart < 1f && !wasAtStart)
        {
            if (isInAnomaly)
                ResetLevel();
            else
                StartNextLevel();
        }
        // Written after the branch because the branch must read the previous frame's value.
        wasAtStart = distanceToStart < 1f;

        if (distanceToEnd < 1f && !wasAtEnd)
        {
            if (isInAnomaly)
                ResetGame();
            else
                CompleteLevel();
        }
        wasAtEnd = distanceToEnd < 1f;
    }

    void StartNextLevel()
    {
        // Logs before incrementing, so leaving level 1 logs "Level: 1" and the level then becomes
        // 2.
        Debug.Log("Next level started. Level: " + level);
        isInAnomaly = false;
        level++;
    }

    void CompleteLevel()
    {
        Debug.Log("Level completed successfully. Level: " + level);
    }

    void ResetLevel()
    {
        Debug.Log("Resetting level due to anomaly. Level: " + level);
        isInAnomaly = false;
    }

    void ResetGame()
    {
        Debug.Log("Game reset due to anomaly at the end point.");
        isInAnomaly = false;
        level = 1;
    }

    public void TriggerAnomaly()
    {
        isInAnomaly = true;
    }
}
