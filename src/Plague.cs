using UnityEngine;
using System.Collections;

/// <summary>
/// The last two days of the story: on day 10 the goats fall ill and die, and on day 11 the father
/// goat stands on the goat carpet.
/// </summary>
public class Plague : MonoBehaviour
{
    // Seconds into day 10 before the goats die, so they are out of the goat house and seen weak
    // first.
    public float plagueDelay = 60f;

    public GameObject fatherGoat;
    public Transform goatCarpet;

    /// <summary>
    /// Goat.Dead allows death on day 10, which PostProcessTransition has saved by the time this
    /// starts.
    /// </summary>
    public IEnumerator PlagueDay10()
    {
        yield return new WaitForSeconds(plagueDelay);
        GoatSpawner goatSpawner = GameObject.Find("Goat Spawner").GetComponent<GoatSpawner>();
        StartCoroutine(goatSpawner.Plague());
    }

    /// <summary>
    /// Moves father goat to the goat carpet and shows him.
    /// </summary>
    public IEnumerator PlagueDay11()
    {
        fatherGoat.transform.position = goatCarpet.position;
        fatherGoat.transform.rotation = goatCarpet.rotation;
        fatherGoat.SetActive(true);
        yield return null;
    }
}
