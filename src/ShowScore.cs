/*
 * Writes GameManager and CheeseInteract values into child Text components every frame. The fixed
 * indices depend on the hierarchy order of the texts. Indices 0, 3 and 4 are never written, and at
 * least 10 texts are needed.
 */
using UnityEngine;

public class ShowScore : MonoBehaviour
{
    UnityEngine.UI.Text[] text;

    GameManager gameManager;

    CheeseInteract cheeseMaker;

    // Use this for initialization
    void Start()
    {
        // GetComponentsInChildren includes a Text on this object itself and returns them in
        // hierarchy order, which the indices below rely on.
        text = GetComponentsInChildren<UnityEngine.UI.Text>();

        gameManager = GameObject.FindGameObjectWithTag("God").GetComponent<GameManager>();

        cheeseMaker = GameObject.FindGameObjectWithTag("Cheese Maker").GetComponent<CheeseInteract>();
    }

    // Update is called once per frame
    void Update()
    {
        text[1].text = "MILK COLLECTED:  " + gameManager.milkCollected.ToString();

        text[2].text = "MILK READY:  " + cheeseMaker.milkReady.ToString();

        text[5].text = "MILK POURED:  " + cheeseMaker.milkPoured.ToString();

        text[6].text = "STIRRED:  " + cheeseMaker.milkStirred.ToString();

        text[7].text = "HEATED:  " + cheeseMaker.milkHeated.ToString();

        text[8].text = "TIME:  " + gameManager.timeinmins.ToString();

        text[9].text = "DAY:  " + gameManager.dayCount.ToString();
    }
}
