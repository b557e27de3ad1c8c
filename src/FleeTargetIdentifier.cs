using UnityEngine;

/// <summary>
/// Holds no data and does nothing. Having it on an object is all it carries.
/// </summary>
public class FleeTargetIdentifier : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
