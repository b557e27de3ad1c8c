/*
 * Plays a footstep sound and leaves a footprint with a dust effect for each of four feet. Each
 * method plays that side's audio source and casts a ray forward from the foot's marker transform.
 * On a hit, it spawns the side's footprint prefab and the dust prefab at the struck surface. The
 * front and back feet on one side share the same prefab and audio source.
 */
using UnityEngine;

public class Footstepsquad : MonoBehaviour 
{
	public GameObject leftFootprint; 
	public GameObject rightFootprint; 
	public Transform leftFootFrontLocation; 
	public Transform rightFootFrontLocation; 
	public Transform leftFootBackLocation; 
	public Transform rightFootBackLocation; 
	public AudioSource leftFootAudioSource; 
	public AudioSource rightFootAudioSource;
    public GameObject kickUpDust;
	/// <summary>
	/// Distance along the surface normal that spawned objects are lifted off the hit point; a hit
	/// at height 0 on flat ground spawns them at height 0.05.
	/// </summary>
	public float footPrintOffset = 0.05f;
	
	void LeftFootstepFront()
	{
        //sound

		leftFootAudioSource.Play ();
		RaycastHit hit;
		// With no hit, only the sound plays.
		if (Physics.Raycast (leftFootFrontLocation.position, leftFootFrontLocation.forward, out hit))
        {
			// LookRotation points the object's forward along the surface normal, using the foot
			// marker's up as its roll reference.
			Instantiate (leftFootprint,hit.point+hit.normal*footPrintOffset,Quaternion.LookRotation(hit.normal,leftFootFrontLocation.up));
            Instantiate(kickUpDust, hit.point+hit.normal * footPrintOffset, Quaternion.LookRotation(hit.normal, leftFootFrontLocation.up));
			
        }
	}
	void RightFootstepFront()
	{
		rightFootAudioSource.Play ();
		RaycastHit hit;
		if (Physics.Raycast (rightFootFrontLocation.position, rightFootFrontLocation.forward, out hit))
        {
			Instantiate (rightFootprint,hit.point+hit.normal*footPrintOffset,Quaternion.LookRotation(hit.normal,rightFootFrontLocation.up));
            Instantiate(kickUpDust, hit.point + hit.normal * footPrintOffset, Quaternion.LookRotation(hit.normal, rightFootFrontLocation.up));
		}
	}
	void LeftFootstepBack()
	{
        //sound
		leftFootAudioSource.Play ();
		RaycastHit hit;
		// The back markers have their own positions and directions, so back prints land where
		// those rays hit.
		if (Physics.Raycast (leftFootBackLocation.position, leftFootBackLocation.forward, out hit))
        {
			Instantiate (leftFootprint,hit.point+hit.normal*footPrintOffset,Quaternion.LookRotation(hit.normal,leftFootBackLocation.up));
            Instantiate(kickUpDust, hit.point + hit.normal * footPrintOffset, Quaternion.LookRotation(hit.normal, leftFootBackLocation.up));
        }
	}
	void RightFootstepBack()
	{
		rightFootAudioSource.Play ();
		RaycastHit hit;
		if (Physics.Raycast (rightFootBackLocation.position, rightFootBackLocation.forward, out hit))
        {
			Instantiate (rightFootprint,hit.point+hit.normal*footPrintOffset,Quaternion.LookRotation(hit.normal,rightFootBackLocation.up));
            Instantiate(kickUpDust, hit.point + hit.normal * footPrintOffset, Quaternion.LookRotation(hit.normal, rightFootBackLocation.up));
        }
	}
}
