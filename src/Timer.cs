using UnityEngine;

/// <summary>
/// Interval timer on scaled game time, so it stops while Time.timeScale is 0. timeup is true once
/// the interval has passed and restarts the interval when it says so.
/// </summary>
public class Timer
{
    float time;
    float startTime;

    /// <summary>
    /// isStart: due at once; otherwise the first interval counts from now.
    /// </summary>
    public Timer(float time, bool isStart)
    {
        this.time = time;
        startTime = isStart ? Time.time - time : Time.time;
    }

    public bool timeup
    {
        get
        {
            if (Time.time - startTime < time)
            {
                return false;
            }
            startTime = Time.time;
            return true;
        }
    }

    /// <summary>
    /// Restarts the interval from now.
    /// </summary>
    public void Start()
    {
        startTime = Time.time;
    }

    /// <summary>
    /// Makes the next timeup true.
    /// </summary>
    public void SetTimeUp()
    {
        startTime = Time.time - time;
    }
}
