using UnityEngine;

/// <summary>
/// Turns the sun pivot about X. rotation is the x of the pivot's rotation quaternion: it climbs
/// from 0 to 1 over the first half of a turn and falls back to 0 over the second, and the day,
/// bedtime and morning checks elsewhere read it. day is set by PostProcessTransition, not here.
/// </summary>
public class sunRotate : MonoBehaviour
{
    public bool day;
    public float rotation;
    // Degrees per second during the day. PostProcessTransition takes its fade speed from it.
    public float speed;
    public bool timeStopped;
    // Degrees per second for the rest of the night after Morning. NightTimeSetter's TriggerHouse
    // acts 5 s after bedtime (rotation 0.5, at 300 degrees), so the last 60 degrees of the night
    // must take longer than that: under 12 degrees a second.
    public float nightSpeed = 10f;

    private float angle;
    private bool toMorning;

    void Start()
    {
        // The game starts at first light.
        angle = 0f;
        toMorning = false;
        transform.rotation = Quaternion.Euler(angle, 0f, 0f);
        rotation = transform.rotation.x;
    }

    void Update()
    {
        if (timeStopped)
        {
            return;
        }

        if (toMorning)
        {
            angle += Mathf.Max(speed, nightSpeed) * Time.deltaTime;
        }
        else
        {
            angle += speed * Time.deltaTime;
        }
        if (angle >= 360f)
        {
            // First light: a night turned on by Morning ends here at the latest.
            angle -= 360f;
            toMorning = false;
        }
        transform.rotation = Quaternion.Euler(angle, 0f, 0f);
        rotation = transform.rotation.x;
    }

    /// <summary>
    /// Called once the screen has faded to black at bedtime. The sun is not jumped to morning: it
    /// turns on through the rest of the night, so the goat bedtime and bedtime checks still fire
    /// once on the way, until setSunSpeed at the next morning. Once the morning has come (day is
    /// set again), there is no night left to pass.
    /// </summary>
    public void Morning()
    {
        if (day)
        {
            return;
        }
        toMorning = true;
    }

    /// <summary>
    /// Called each morning: the new day turns at the day's speed again.
    /// </summary>
    public void setSunSpeed()
    {
        toMorning = false;
    }
}
