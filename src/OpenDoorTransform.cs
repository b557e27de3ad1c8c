using UnityEngine;

/// <summary>
/// This component has no behaviour; both of its methods are empty.
/// </summary>
public class OpenDoorTransform : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
