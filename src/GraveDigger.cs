/*
 * Places grave prefabs on the marker objects tagged "Grave", using up the markers in array order.
 * Each placement takes the first non-null slot, instantiates a grave at that marker's pose, sets
 * its Grave.hasGrave and clears the slot, so each marker is used once. Start restores the saved
 * number of graves without counting them again. InstantiateGrave counts new graves and tells the
 * calling goat which marker it got.
 */
using UnityEngine;

public class GraveDigger : MonoBehaviour
{

    [SerializeField]
    private GameObject[] graveArray;
    public GameObject grave;

    public int graveCount;
    private bool hasBeenCalled;

    void Start()
    {
        graveArray = new GameObject[0];
        graveArray = GameObject.FindGameObjectsWithTag("Grave");
        if (!PlayerPrefs.HasKey(PlayerPrefsController.graveCount))
        {
            PlayerPrefs.SetInt(PlayerPrefsController.graveCount, 0);
        }
        graveCount = PlayerPrefs.GetInt(PlayerPrefsController.graveCount);
        InstantiateGraveNoCount(PlayerPrefs.GetInt(PlayerPrefsController.graveCount));
    }

    public void InstantiateGrave(int gravesAmount, GameObject goatwhichCalled)
    {
        // Calls made while the loop is already running return at once; the flag clears at the end.
        if (hasBeenCalled)
        {
            return;
        }
        hasBeenCalled = true;
        // Once every marker is used, the remaining passes find nothing and graveCount stops
        // rising: asking for 3 graves with 2 markers left places 2.
        for (int j = 0; j < gravesAmount; j++)
        {
            for (int i = 0; i < graveArray.Length; i++)
            {
                if (graveArray[i] != null)
                {
                    Instantiate(grave, graveArray[i].transform.position, graveArray[i].transform.rotation);
                    graveArray[i].GetComponent<Grave>().hasGrave = true;
                    goatwhichCalled.GetComponent<Goat>().newGravePos = graveArray[i];
                    graveArray[i] = null;
                    graveCount++;
                    break;
                }
            }
        }
        hasBeenCalled = false;
    }

    public void InstantiateGraveNoCount(int gravesAmount)
    {
        for (int j = 0; j < gravesAmount; j++)
        {
            for (int i = 0; i < graveArray.Length; i++)
            {
                if (graveArray[i] != null)
                {
                    Instantiate(grave, graveArray[i].transform.position, graveArray[i].transform.rotation);
                    graveArray[i].GetComponent<Grave>().hasGrave = true;
                    graveArray[i] = null;
                    break;
                }
            }
        }
    }

}
