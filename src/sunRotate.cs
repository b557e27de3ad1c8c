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
    // acts 5 s after bedtime (rotation 0.5, at 300 degrees), and the morning check fires at rotation
    // 0.1 (about 348.5 degrees), so those 48.5 degrees must take longer than 5 s: under 9.7 degrees
    // a second. At 9 they take about 5.4 s.
    public float nightSpeed = 9f;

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
