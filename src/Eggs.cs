using UnityEngine;

/// <summary>
/// Marker only; EggBasket finds the eggs mesh through it.
/// </summary>
public class Eggs : MonoBehaviour {



	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
