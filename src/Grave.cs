using UnityEngine;

/// <summary>
/// Marks a grave slot in the scene; GraveDigger sets hasGrave once a grave is placed there.
/// </summary>
public class Grave : MonoBehaviour {

	public bool hasGrave;

	// Use this for initialization
	void Start () {
		hasGrave = false;
	}
}
