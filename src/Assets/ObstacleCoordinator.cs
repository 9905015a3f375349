/*
 * Static pacer that lets obstacles start moving one at a time. A request is granted only when more
 * time than the current gap has passed since the last grant. Each grant shortens the gap until it
 * reaches a floor.
 */
using UnityEngine;

public class ObstacleCoordinator : MonoBehaviour
{
    /// <summary>
    /// Starting at -5 against a 5-second gap lets the first request succeed as soon as Time.time is
    /// above zero.
    /// </summary>
    static float timeLastSignal = -5.0f;
    static float timeBetweenSignals = maxTimeBetweenSignals;
    static float smallestTimeBetweenSignals = 1.8f;
  
    public const float maxTimeBetweenSignals = 5.0f;
    
    public static void reset()
    {
        timeBetweenSignals = maxTimeBetweenSignals;
    }

    public static bool ShouldIStartMoving()
    {
        if (Time.time - timeLastSignal > timeBetweenSignals)
        {
            timeLastSignal = Time.time;
            if(timeBetweenSignals > smallestTimeBetweenSignals)
            {
                RecalculateTimeBetweenPillars();
            }          
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shrinks the gap faster while it is large: 0.2 per grant above 4 seconds, then 0.1, then
    /// 0.05, and 0.025 at 2 seconds or below.
    /// </summary>
    private static void RecalculateTimeBetweenPillars()
    {
        if (timeBetweenSignals > 4.0f)
        {
            timeBetweenSignals -= 0.20f;
        }
        else if (timeBetweenSignals > 3.0f)
        {
            timeBetweenSignals -= 0.10f;
        }
        else if (timeBetweenSignals > 2.0f)
        {
            timeBetweenSignals -= 0.05f;
        }
        else
        {
            timeBetweenSignals -= 0.025f;
        }
    }
}
