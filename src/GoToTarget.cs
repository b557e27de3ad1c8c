/*
 * Sends this object's NavMeshAgent toward target one second after each A press.
 */
using UnityEngine;
using System.Collections;

public class GoToTarget : MonoBehaviour {
	
	UnityEngine.AI.NavMeshAgent navMeshAgent;
	public Transform target;
	
	// Use this for initialization
	void Start () {
		
		navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.A)){
				
			StartCoroutine("GoTo");
			
		}		
	}
	
	IEnumerator GoTo(){
			
		yield return new WaitForSeconds(1);
				
		navMeshAgent.SetDestination(target.position);
		// Resume restarts an agent that was stopped, so it follows the new destination.
		navMeshAgent.Resume();
		
		yield return null;
	}
}
