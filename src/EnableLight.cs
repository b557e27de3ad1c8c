/*
 * Fades a fire light up, keeps it flickering, and fades it out. FireOn picks a day or night target
 * from sunRotate, ramps up to it, then repeatedly chooses a random intensity and speed and steps
 * toward them. FireOff clears fireIsOn, which ends FireOn's loops, then ramps the light to zero
 * and disables it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnableLight : MonoBehaviour {

	public Light fireLight;
	private sunRotate sunRotate;

	public float dayIntensity, nightIntensity;

	public float lerpSpeed, flickerSpeed;

	public bool fireIsOn;
	private bool dayIntensityMax;



	// Use this for initialization
	void Start () {
		
		sunRotate = GameObject.Find ("Sun Pivot").GetComponent<sunRotate> ();

		dayIntensity = 0.5f;
		nightIntensity = 3.0f;
		lerpSpeed = 0.5f;
		flickerSpeed = 1.5f;
		dayIntensityMax = true;

		fireIsOn = false;
	}
	
	// Update is called once per frame
	void Update () {

		
	}

	public IEnumerator FireOn(){

		fireIsOn = true;
		fireLight.intensity = 0;

		if (sunRotate.day) {
			fireLight.intensity = dayIntensity;
			dayIntensityMax = true;
		} 
		else {
			fireLight.intensity = nightIntensity;
			dayIntensityMax = false;
		}

		fireLight.enabled = true;

		float lerp = 0;

		var lerpMax = dayIntensity;

		if (!dayIntensityMax) {

			lerpMax = nightIntensity;
		}
		
		while(lerp < lerpMax){
			lerp += lerpSpeed * Time.deltaTime;
			fireLight.intensity = lerp;
			yield return null;
		}

		while (fireIsOn) {

			// Targets stay within a third of the base level, so 3 at night gives 2 to 4. Speeds
			// stay within half of flickerSpeed, so 1.5 gives 0.75 to 2.25.
			float randomIntensity = UnityEngine.Random.Range (lerpMax - lerpMax/3, lerpMax + lerpMax/3);
			float randomflickerSpeed = UnityEngine.Random.Range (flickerSpeed - flickerSpeed / 2, flickerSpeed + flickerSpeed / 2);

			while (Mathf.Abs (lerp - randomIntensity) > 0.05f) {

				if (!fireIsOn) {
					
					yield break;
				}

				if (randomIntensity > lerp) {

					lerp += randomflickerSpeed * Time.deltaTime;
					fireLight.intensity = lerp;
				
				} else {
					
					lerp -= randomflickerSpeed * Time.deltaTime;
					fireLight.intensity = lerp;

				}
				yield return null;


			}
			yield return null;
		}

		yield return null;
	
	}

	public IEnumerator FireOff(){

		fireIsOn = false;

		float lerp = fireLight.intensity;

		// Steps down at lerpSpeed per second, so a night flame at 3 takes about 6 seconds to go
		// out.
		while(lerp > 0){
			lerp -= lerpSpeed * Time.deltaTime;
			fireLight.intensity = lerp;
			yield return null;
		}
		fireLight.enabled = false;

		yield return null;

	}

}
