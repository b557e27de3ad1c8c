/*
 * Stores the GameManager on the object named "God" and the object tagged "Player" when it starts.
 */
using UnityEngine;

public class Lady : MonoBehaviour
{
    GameObject player;
    private GameManager gameManager;
    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        player = GameObject.FindGameObjectWithTag("Player");

    }
}
