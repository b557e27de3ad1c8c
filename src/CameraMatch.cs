/*
 * Copies the main camera's transform and orthographic size once at startup, so this camera renders
 * the same view.
 */
using UnityEngine;

public class CameraMatch : MonoBehaviour {

	void Start () {
        transform.position = Camera.main.transform.position;
        transform.rotation = Camera.main.transform.rotation;
        transform.localScale = Camera.main.transform.localScale;

        GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;
	}
	
	void Update () {
	
	}
}
