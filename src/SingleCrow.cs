/*
 * A crow sits and plays its own sound at random 5 to 20 second intervals until the player comes
 * within 3 units. It then plays two shared scene sounds, turns toward the object named "Crow
 * Target", flies there at speed units per second and destroys itself once within 1 unit. Start
 * looks up these scene objects by name and the player by tag, so they must exist when it runs. The
 * flee flag is raised when another Crow-tagged collider enters while this crow sits.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class SingleCrow : MonoBehaviour
{
    private AudioSource audioSource;
    private AudioSource spookySound;
    private AudioSource wingsSound;
    public float speed = 1f;
    private bool triggered;
    private GameObject player;
    private Animator animator;
    private float timer;
    public bool sitting;
    private Transform outTarget;
    public bool flee;
    private SphereCollider birdCollider;

    // Start is called before the first frame update
    void Start()
    {
        birdCollider = GetComponent<SphereCollider>();
        audioSource = GetComponent<AudioSource>();
        spookySound = GameObject.Find("Spooky Drone").GetComponent<AudioSource>();
        wingsSound = GameObject.Find("Wings").GetComponent<AudioSource>();
        outTarget = GameObject.Find("Crow Target").GetComponent<Transform>();

        // A trigger collider reports overlaps through OnTriggerEnter without pushing other bodies.
        birdCollider.isTrigger = true;
        birdCollider.radius = 0.25f;

        player = GameObject.FindGameObjectWithTag("Player");
        animator = GetComponent<Animator>();
        flee = false;

        triggered = false;
        // The first random sound comes 5 to 20 seconds after Start.
        timer = Random.Range(5f, 20f);
        StartCoroutine(CrowWait());
    }

    public IEnumerator CrowWait()
    {

        // This loop keeps running during flight and ends only when the object is destroyed.
        StartCoroutine(RandomSound());
        sitting = true;
        animator.SetBool("Flight", false);
        

        // Distance is checked once per frame while the crow waits.
        while (!triggered)
        {
            if (Vector3.Distance(transform.position, player.transform.position) < 3)
            {
                triggered = true;
            }
            yield return null;
        }

       
        
        spookySound.Play();
        wingsSound.Play();
        sitting = false;
            
        transform.LookAt(outTarget.position);
        animator.SetBool("Flight", true);
        // MoveTowards never overshoots, so the loop ends. At speed 1 and 60 frames per second,
        // each step covers about 0.017 units.
        while (Vector3.Distance(transform.position, outTarget.position) > 1)
        {
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, outTarget.position, step);
            yield return null;
        }
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Crows count only while this one is still sitting.
        if (other.CompareTag("Crow") && sitting == true)
        {
            flee = true;
        }
    }

    IEnumerator RandomSound()
    {
        while (true)
        {
            // The countdown drops by each frame's time and resets to a new random delay after
            // playing.
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                audioSource.Play();
                timer = Random.Range(5f, 20f);
            }
            yield return null;
        }
    }
}
