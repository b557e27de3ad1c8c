/*
 * Drives a perched bird that plays its call at random intervals and marks itself triggered once
 * the player comes within 3 units. Start looks up scene objects by name and tag, then starts the
 * waiting coroutine, which in turn starts the endless sound loop. CrowFly flies the bird straight
 * toward a given target at speed units per second and destroys it on arrival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class Ravens : MonoBehaviour
{
    AudioSource audioSource;
    AudioSource spookySound;
    AudioSource wingsSound;
    bool triggered;
    GameObject player;
    Animator animator;
    float timer;

    Transform outTarget;

    

    public bool sitting;
    public bool flee;
    SphereCollider birdCollider;

    public float speed = 1f;

    // Start is called before the first frame update
    void Start()
    {
        birdCollider = GetComponent<SphereCollider>();
        audioSource = GetComponent<AudioSource>();
        spookySound = GameObject.Find("Spooky Drone").GetComponent<AudioSource>();
        wingsSound = GameObject.Find("Wings").GetComponent<AudioSource>();
        outTarget = GameObject.Find("Crow Target").GetComponent<Transform>();

        // As a trigger, the collider fires OnTriggerEnter on overlap instead of causing physical
        // collisions.
        birdCollider.isTrigger = true;
        birdCollider.radius = 0.25f;

        player = GameObject.FindGameObjectWithTag("Player");
        animator = GetComponent<Animator>();

        flee = false;
        triggered = false;

        // The first call comes 10 to 60 seconds after start, counted down by RandomSound.
        timer = Random.Range(10f, 60f);
        StartCoroutine(CrowWait());
        animator.speed = Random.Range(0.5f, 1f);
    }

    public IEnumerator CrowWait()
    {
        StartCoroutine(RandomSound());
        sitting = true;
        animator.SetBool("Flight", false);
        while (!triggered)
        {
            // Distance is sampled only between waits, so a player passing quickly between checks
            // can go unnoticed.
            if (Vector3.Distance(transform.position, player.transform.position) < 3f)
            {
                triggered = true;
            }

            animator.speed = Random.Range(0.5f, 1f);

            // The integer overload waits 3 to 9 whole seconds, because its upper bound is
            // exclusive.
            yield return new WaitForSeconds(Random.Range(3, 10));
        }
    }

    public IEnumerator CrowFly(Transform flyToTarget)
    {
        wingsSound.volume = Random.Range(0.5f, 1f); 
        wingsSound.Play();
        sitting = false;
        transform.LookAt(flyToTarget.position);
        animator.SetBool("Flight", true);
        
        // The flight ends within 1 unit of the target; for example, speed 1 at 60 fps covers about
        // 0.017 units per frame.
        while (Vector3.Distance(transform.position, flyToTarget.position) > 1f)
        {
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, flyToTarget.position, step);
            yield return null;
        }

        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Contacts only count while perched; CrowFly clears sitting, so they are ignored during
        // flight.
        if (other.CompareTag("Crow") && sitting)
        {
            flee = true;
        }
    }

    IEnumerator RandomSound()
    {
        while (true)
        {
            // Counts down by frame time, then reschedules the next call 10 to 60 seconds later.
            timer -= Time.deltaTime;
            if (timer < 0) 
            { 
                audioSource.volume = Random.Range(0.2f, 1f);
                audioSource.Play();
                timer = Random.Range(10f, 60f);
            }
            yield return null;
        }
    }
}
