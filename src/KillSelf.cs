using UnityEngine;

/// <summary>
/// Destroys its object secondsToDie seconds after Start; 0 or less dies on the first Update.
/// </summary>
public class KillSelf : MonoBehaviour
{
    public float secondsToDie;
    private float countdown;
    // Use this for initialization
    void Start()
    {
        countdown = secondsToDie;
    }

    // Update is called once per frame
    void Update()
    {
        countdown -= Time.deltaTime;
        if (countdown <= 0)
        {

            Destroy(gameObject, 0f);

        }
    }
}
