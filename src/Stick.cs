/*
 * Coroutine that, after a half-second delay, spawns a trail under a target, keeps this object
 * facing it while looking is true, then releases the trail to destroy itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Stick : MonoBehaviour
{
    public Transform stickTarget;
    TrailRenderer trailRenderer;
    public bool looking;
    public GameObject trailPrefab;


    private void Start()
    {
    }
    private void Update()
    {
    }

    public IEnumerator StickLookAt()
    {

        yield return new WaitForSeconds(0.5f);
        Instantiate(trailPrefab,stickTarget);
        TrailRenderer trailRenderer = stickTarget.GetComponentInChildren<TrailRenderer>();
        trailRenderer.enabled = true;
        // Only the caller clearing looking ends this loop.
        while (looking)
        {


            yield return new WaitForFixedUpdate();
            transform.LookAt(stickTarget);
            yield return null;
        }

        transform.position = transform.position;
        // Unparented so the trail fades and destroys itself apart from the target.
        trailRenderer.transform.parent = null;
        trailRenderer.autodestruct = true;

    }

}
