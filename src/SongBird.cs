/*
 * A bird with its own material, a random texture offset and a tint, which perches and then leaves.
 * Fly moves it at full speed to within 0.75 of inTarget, then at quarter speed to 0.02, and sits
 * with Flight off. It waits up to waitTime, leaving sooner if flee is set or the player comes
 * within 2 units. It then flies to within 1 unit of outTarget and destroys its material and
 * itself. OnTriggerEnter sets flee when another song bird or crow touches it while it sits.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class SongBird : MonoBehaviour
{
    float offsetx;

    float offsety;

    public Shader shader;

    public Texture texture;

    public Color colour;

    GameObject player;

    Animator animator;

    public bool sitting;

    public bool flee;

    SphereCollider birdCollider;

    // Use this for initialization
    void Start()
    {
        birdCollider = GetComponent<SphereCollider>();

        // A small trigger sphere lets the bird sense other birds without physical collisions.
        birdCollider.isTrigger = true;

        birdCollider.radius = 0.25f;

        player = GameObject.FindGameObjectWithTag("Player");

        animator = GetComponent<Animator>();

        flee = false;

        offsetx = UnityEngine.Random.Range(-100.0f, 100.0f);

        offsety = UnityEngine.Random.Range(-100.0f, 100.0f);

        SkinnedMeshRenderer birdRender = GetComponentInChildren<SkinnedMeshRenderer>();

        // A new material per bird keeps the offset and colour off a shared material; Fly destroys
        // it at the end.
        birdRender.material = new Material(shader);

        birdRender.material.mainTexture = texture;

        birdRender.material.SetTextureOffset("_MainTex", new Vector2(offsetx, offsety));

        birdRender.material.SetColor("_Color", colour);

    }

    public IEnumerator Fly(Transform inTarget, Transform outTarget, float waitTime, float speed)
    {
        transform.LookAt(inTarget.position);

        while (Vector3.Distance(transform.position, inTarget.position) > 0.75f)
        {
            float step = speed * Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, inTarget.position, step);

            yield return null;
        }

        // The slower final approach lets the bird settle exactly onto the perch.
        while (Vector3.Distance(transform.position, inTarget.position) > 0.02f)
        {
            float step = (speed / 4) * Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, inTarget.position, step);

            yield return null;
        }

        sitting = true;

        animator.SetBool("Flight", false);

        Quaternion newRotation = transform.rotation;

        // Zeroes the raw x component of the quaternion, not an Euler angle, before assigning it
        // back.
        newRotation.x = 0;

        transform.rotation = newRotation;

        float timer = waitTime;

        while (timer>0)
        {
            if (flee)
            {
                // Setting the timer to 0 makes the deltaTime subtraction below push it negative,
                // so the loop ends after this frame.
                timer = 0;
            }

            else if (Vector3.Distance(transform.position, player.transform.position) < 2)
            {
                timer = 0;
            }

            timer -= Time.deltaTime;
            yield return null;
        }

        sitting = false;

        animator.SetBool("Flight", true);

        transform.LookAt(outTarget.position);

        while (Vector3.Distance(transform.position, outTarget.position) > 1)
        {
            float step = speed * Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, outTarget.position, step);

            yield return null;
        }

        Destroy(GetComponentInChildren<SkinnedMeshRenderer>().material);
        Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Song Bird")|| other.CompareTag("Crow"))
        {
            if (sitting)
            {
                flee = true;
            }
        }
    }
}
