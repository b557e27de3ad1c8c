/*
 * A hay pile that shrinks while it is eaten and is handed to the HaySpawner for removal once used
 * up; an amountLeft of 40 gives a scale of 0.4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hay : MonoBehaviour {
	public float amountLeft;
	public bool isEating;
	HaySpawner haySpawner;

	public IEnumerator BeingEaten()
	{
		isEating = true;
		// The coroutine only reads amountLeft, so it ends once something sets it to zero or below.
		while( amountLeft > 0 )
		{
			float scale = amountLeft / 100f;
			transform.localScale = new Vector3(scale, scale, scale);
			yield return null;

		}
		isEating = false;
		haySpawner.DestroyHay(this.gameObject);


	}

	// Use this for initialization
	void Start () {
		amountLeft = 100f;
		isEating = false;

		haySpawner = GameObject.FindGameObjectWithTag("Hay Spawner").GetComponent<HaySpawner>();

	}

	public void StartEating()
	{
		// Prevents a second BeingEaten from running on the same pile; starting it by name lets
		// StopEating stop it.
		if( isEating == false )
		{
			StartCoroutine("BeingEaten");

		}
	}

	public void StopEating()
	{
		if( isEating == true )
		{
			StopCoroutine("BeingEaten");
			isEating = false;
		}

	}
}
