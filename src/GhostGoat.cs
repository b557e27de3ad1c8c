using UnityEngine.AI;
using UnityEngine;
using System.Collections;

//This script is for the ghost goat
public class GhostGoat : MonoBehaviour {
    //Variable Instansiating
    GameObject ghostgoat;
    GameManager gameManager;
    GameObject player;
    Transform playerTransform;
    NavMeshAgent playerAgent;
    GhostGoatSpawner ghostgoatSpawner;
    NavMeshAgent navMeshAgent;
    Animator animator;
    public bool isStopped;
    public bool walking ;
    FadeIn fadeIn;
    Vector3 endTarget;
    sunRotate sunRotate;

    void Start() {
        fadeIn = GameObject.Find("Cover Image").GetComponent<FadeIn>();
        sunRotate = GameObject.Find("Sun Pivot").GetComponent<sunRotate>();
        animator = GetComponent<Animator>();
        ghostgoatSpawner = GameObject.FindGameObjectWithTag("Goat Spawner").GetComponent<GhostGoatSpawner>();
        player = GameObject.FindGameObjectWithTag("Player");
        playerAgent = player.GetComponent<NavMeshAgent>();
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        playerTransform = player.GetComponent<Transform>();
        ghostgoat = gameObject;
        navMeshAgent = GetComponent<NavMeshAgent>();
        // Each ghost goat walks toward a random point on the line x = -14, with z between -11 and
        // 19.
        endTarget = new Vector3(-14, 0, Random.Range(-11f, 19f));                                                          //A random location for a range
        StartCoroutine(Move(endTarget));
    }
    IEnumerator Move(Vector3 endTarget) {
        navMeshAgent.SetDestination(endTarget);
        // The goat counts as arrived within 2 units of the target.
        while (Vector3.Distance(transform.position, endTarget) > 2) {    //Walk until close to the endTarget, after day 4 the ghost goat is removed straight away
            // After day 4 the ghost goat is destroyed on the first frame of its walk.
            if(PlayerPrefs.GetInt(PlayerPrefsController.dayCount) > 4) { Destroy(this.gameObject); }
            yield return null;
        }
        //After the goat reaches the endTarget, despawn it
        Destroy(this.gameObject); }
}
