using UnityEngine;

public class EggBasketRotationCorrect : MonoBehaviour {

	[SerializeField]private Vector3 rotation;
	// Use this for initialization
	void Start () {
		rotation = new Vector3 (0, 70, transform.rotation.eulerAngles.z);
		
	}
	
	// Update is called once per frame
	void Update () {

		// Reapplied every frame so this world rotation holds whatever the parent does.
		transform.rotation = Quaternion.Euler (rotation);
		
	}
}
