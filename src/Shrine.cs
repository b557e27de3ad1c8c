/*
 * Lets the player pray at the shrine. ShrineInteract walks the player to prayTransform, where a
 * click cancels, and turns them. If the shrine is not already open, it opens the animator and
 * blends both hands' IK onto prayIKTransform. It then plays audio and waits for a click to start
 * EndPray. EndPray closes the shrine, stops the audio, fades the IK to zero and clears the
 * targets. gameManager.interacting stays true from opening until EndPray finishes. opening is held
 * through EndPray's fade, so new requests are ignored then.
 */
using UnityEngine;
using System.Collections;

public class Shrine : MonoBehaviour
{

    GameManager gameManager;

    Animator animator;

    Transform playerTransform;

    bool opening;

    public Transform prayTransform;

    RootMotion.FinalIK.FullBodyBipedIK ik;

    public Transform prayIKTransform;

    float lerpSpeed;

    AudioSource audioSource;
    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();

        gameManager = GameObject.Find("God").GetComponent<GameManager>();

        playerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();

        ik = playerTransform.gameObject.GetComponent<RootMotion.FinalIK.FullBodyBipedIK>();

        opening = false;

        lerpSpeed = 1.5f;

        audioSource = GetComponent<AudioSource>();
    }

    public IEnumerator ShrineInteract()
    {
        if (opening)
        {
            yield break;
        }

        playerTransform.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(prayTransform.position);

        while (Vector3.Distance(prayTransform.position, playerTransform.position) > 0.25f)
        {
            yield return null;
            if (Input.GetMouseButtonDown(0))
            {
                yield break;
            }
        }

        StartCoroutine(SmoothRotation.SmoothRotate(playerTransform, prayTransform));

        // If the animator is already open, only the turn happens.
        if (!animator.GetBool("Open"))
        {
            GameObject.Find("Pray").GetComponent<AudioSource>().Play();

            opening = true;

            gameManager.interacting = true;

            OpenShrine();

            opening = false;

            ik.solver.leftHandEffector.target = prayIKTransform;
            ik.solver.rightHandEffector.target = prayIKTransform;
            
            float lerp = 0;

            // lerp rises 1.5 per second, about 0.67 s; the left hand lags by 0.2, so at lerp 0.5
            // the right weight is 0.5, the left 0.3 and each arm's reach 0.25.
            while (lerp < 1)
            {
                lerp += lerpSpeed * Time.deltaTime;

                if (lerp > 0.2f)
                {
                    ik.solver.leftHandEffector.positionWeight = lerp-0.2f;
                }

                ik.solver.rightHandEffector.positionWeight = lerp;

                ik.solver.leftArmChain.reach = lerp / 2;
                ik.solver.rightArmChain.reach = lerp / 2;
                

                yield return null;
            }

            audioSource.Play();

            // Keeps the prayer pose until the next left click.
            while (true)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    StartCoroutine(EndPray());
                    yield break;
                }

                yield return null;
            }
        }
    }

    IEnumerator EndPray()
    {
        opening = true;

        CloseShrine();

        audioSource.Stop();

        float lerp = 1;

        // Fades over about 1 s; the explicit zeros below remove any leftover or slightly negative
        // value from the last step.
        while (lerp > 0)
        {
            lerp -= 1 * Time.deltaTime;

            if (lerp > 0.2f)
            {
                ik.solver.leftHandEffector.positionWeight = lerp-0.2f;
            }

            ik.solver.rightHandEffector.positionWeight = lerp;

            ik.solver.leftArmChain.reach = lerp / 2;
            ik.solver.rightArmChain.reach = lerp / 2;

            yield return null;
        }

        ik.solver.leftHandEffector.target = null;
        ik.solver.rightHandEffector.target = null;

        ik.solver.leftHandEffector.positionWeight = 0;
        ik.solver.rightHandEffector.positionWeight = 0;
        ik.solver.leftArmChain.reach = 0;
        ik.solver.rightArmChain.reach = 0;

        opening = false;

        gameManager.interacting = false;
    }

    public void OpenShrine()
    {
        animator.SetBool("Open", true);
    }

    public void CloseShrine()
    {
        animator.SetBool("Open", false);
    }
}
