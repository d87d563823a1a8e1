/*
 * Drives a pursuer that wakes when something tagged "User" enters its box trigger and then steers
 * its NavMeshAgent at the player every frame. Within 4 units it stops, freezes its four wheel
 * spinners and, after 7 seconds, calls Busted on the selected vehicle's ObjectiveCollision if it
 * is still close. Helicopter-tagged pursuers also call HeliHit, with a 7-second cooldown. Beyond 5
 * units it cancels its pending coroutines and resumes. Distance checks only begin one second after
 * Start, when targetReady is set.
 */
using UnityEngine;
using System.Collections;
public class NavmeshTarget : MonoBehaviour {

	public NavMeshAgent navMeshAgent;
	public bool stop;
	bool chasing;
	bool woken;
	bool targetReady;
	public bool check = true;
	bool BikeHit = true;
	public VehicleManagerCargo oC;
	// Use this for initialization
	void Start () {
		StartCoroutine(targeted(1f));
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing runs until OnTriggerEnter sets chasing, which is also when the agent gets
		// enabled.
		if (chasing) {
		
						navMeshAgent.destination = GameConstantsLocal.player.transform.position;
						
						if (GameConstantsLocal.life != 0) {
							// The 4-unit stop and 5-unit resume thresholds leave a gap, so a
							// distance between 4 and 5 keeps the current state. check makes the
							// stop branch run once per approach.
							if (navMeshAgent.remainingDistance < 4f && check && targetReady) {
								Debug.Log("inside");
								gameObject.transform.GetChild(0).GetComponent<WheelRotate>().enabled = false;
								gameObject.transform.GetChild(1).GetComponent<WheelRotate>().enabled = false;
								gameObject.transform.GetChild(2).GetComponent<WheelRotate>().enabled = false;
								gameObject.transform.GetChild(3).GetComponent<WheelRotate>().enabled = false;
								navMeshAgent.Stop ();
								StartCoroutine(Wait(7f));
								if (gameObject.tag == "Heli1" || gameObject.tag == "Heli2"  ){
									// BikeHit blocks repeat HeliHit calls until ReduceLife sets it
									// back 7 seconds later.
									if(BikeHit){
											oC.transform.GetChild(GameConstantsLocal.selectedVehicle).gameObject.GetComponent<ObjectiveCollision>().HeliHit();
											BikeHit=false;
											StartCoroutine(ReduceLife(7f));
										}
								}
								check = false;
							} else if (navMeshAgent.remainingDistance > 5f && targetReady) {
								check = true;
								// This also cancels a pending ReduceLife, which is why BikeHit is
								// reset by hand on the next line.
								StopAllCoroutines();
								BikeHit = true;
								gameObject.transform.GetChild(0).GetComponent<WheelRotate>().enabled = true;
								gameObject.transform.GetChild(1).GetComponent<WheelRotate>().enabled = true;
								gameObject.transform.GetChild(2).GetComponent<WheelRotate>().enabled = true;
								gameObject.transform.GetChild(3).GetComponent<WheelRotate>().enabled = true;
								navMeshAgent.Resume ();
							}
						}
					}
	}
	void OnTriggerEnter (Collider collision)
	{Debug.Log ("111111111111111111111111111111111");
		if (!woken && collision.gameObject.tag == "User") {
			Debug.Log ("User " + collision.gameObject.name);
			navMeshAgent.enabled = true;
			gameObject.GetComponent<BoxCollider>().enabled = false;
			chasing = true;
			woken = true;
		} 
		
	}
	IEnumerator Wait(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		// Busted fires only if the pursuer is still within 4 units and the resume branch has not
		// set check back to true.
		if (navMeshAgent.remainingDistance < 4f && !check) {
			oC.transform.GetChild(GameConstantsLocal.selectedVehicle).gameObject.GetComponent<ObjectiveCollision>().Busted();
		}
	}
	IEnumerator ReduceLife(float waitTime){
		yield return new WaitForSeconds(waitTime);
		BikeHit=true;
		}
	IEnumerator targeted(float waitTime){
		yield return new WaitForSeconds(waitTime);
		// targetReady gates both distance branches, so remainingDistance is ignored for the first
		// second.
		targetReady = true;
	}
}
