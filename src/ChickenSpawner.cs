using UnityEngine;
using UnityEngine.AI;
using System.Collections;

/// <summary>
/// Owns the hens: spawns chickenCount of them around itself at the start, walks them into the hen
/// house at goat bedtime and hides them there, and lets them out again in the morning.
/// </summary>
public class ChickenSpawner : MonoBehaviour
{
    public GameObject chicken;
    public int chickenCount = 3;
    public GameObject[] chickenArray;
    public Transform chickenHouseTransform;
    public float roamRadius = 3f;

    void Start()
    {
        chickenArray = new GameObject[chickenCount];
        for (int i = 0; i < chickenCount; i++)
        {
            chickenArray[i] = Instantiate(chicken, RandomSpot(), Quaternion.Euler(0, Random.Range(0f, 360f), 0));
        }
    }

    /// <summary>
    /// A random spot on the ground within roamRadius of the spawner.
    /// </summary>
    Vector3 RandomSpot()
    {
        Vector2 offset = Random.insideUnitCircle * roamRadius;
        return new Vector3(transform.position.x + offset.x, transform.position.y, transform.position.z + offset.y);
    }

    public IEnumerator ChickenBedTimeTrigger()
    {
        // Hens go in a second apart, in array order.
        for (int i = 0; i < chickenArray.Length; i++)
        {
            if (chickenArray[i].activeSelf)
            {
                StartCoroutine(ChickenBedTime(chickenArray[i]));
                yield return new WaitForSeconds(1);
            }
        }
    }

    /// <summary>
    /// Hidden on arrival within 0.5 units of the hen house, or at once if DisableChickens came first.
    /// </summary>
    IEnumerator ChickenBedTime(GameObject hen)
    {
        hen.GetComponent<NavMeshAgent>().SetDestination(chickenHouseTransform.position);
        while (hen.activeSelf && Vector3.Distance(hen.transform.position, chickenHouseTransform.position) > 0.5f)
        {
            yield return null;
        }
        hen.SetActive(false);
    }

    /// <summary>
    /// Only hens inside come out, each walking to its own random spot a second after the last.
    /// </summary>
    public IEnumerator ChickenWakeUpTrigger()
    {
        yield return new WaitForSeconds(2);
        for (int i = 0; i < chickenArray.Length; i++)
        {
            if (!chickenArray[i].activeSelf)
            {
                chickenArray[i].transform.position = chickenHouseTransform.position;
                chickenArray[i].SetActive(true);
                chickenArray[i].GetComponent<NavMeshAgent>().SetDestination(RandomSpot());
                yield return new WaitForSeconds(1);
            }
        }
    }

    /// <summary>
    /// Hides every hen in the hen house at once, without the walk.
    /// </summary>
    public void DisableChickens()
    {
        for (int i = 0; i < chickenArray.Length; i++)
        {
            chickenArray[i].transform.position = chickenHouseTransform.position;
            chickenArray[i].SetActive(false);
        }
    }
}
