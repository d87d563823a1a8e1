/*
 * Fires a missile: missileOn raises the static checkMissile flag, shows a fire effect, jolts this
 * object and the vehicle, then spawns and launches a missile; coroutines later clear the flag and
 * the effect.
 */
using UnityEngine;
using System.Collections;

public class RocketFire : MonoBehaviour {
	public GameObject fireEffect;
	public GameObject vehicle;

	public static int checkMissile;
	public GameObject missile;
	public GameObject spooner;
	public float missileSpeed;
	private GameObject Missile;
	public GameObject look;
	bool check = true;

	void Start () {
	   
	}
	
	void Update () {

	}

	public void missileOn(){
		checkMissile = 1;
		fireEffect.SetActive(true);
		iTween.PunchPosition(gameObject,iTween.Hash("z",-0.5f,"easetype",iTween.EaseType.easeInElastic));
		iTween.PunchPosition(vehicle,iTween.Hash("z",-0.5f,"easetype",iTween.EaseType.easeInOutBack));

		Missile =  Instantiate(missile,spooner.transform.position,spooner.transform.rotation) as GameObject;
	
		// Aims at the object ObjectiveCollision last hit when its looker flag is set, otherwise at
		// the fixed look transform.
		if (ObjectiveCollision.looker){
			Missile.transform.LookAt(ObjectiveCollision.hit.transform);
		}
		else {
		Missile.transform.LookAt (look.transform);
				}

	   	Missile.GetComponent<Rigidbody>().AddForce(Missile.transform.forward * missileSpeed);
	StartCoroutine(Wait (0.3f));
	// Waiter clears checkMissile after 0.05 s, before Wait hides the effect at 0.3 s, so the flag
	// stays 1 only briefly.
	StartCoroutine(Waiter (0.05f));
	}
	
	public void missileOff(){
		checkMissile = 0;

	}

	IEnumerator Wait(float t){
		yield return new WaitForSeconds(t);
		fireEffect.SetActive(false);
		checkMissile = 0;
	}
	IEnumerator Waiter(float t){
		yield return new WaitForSeconds(t);
		checkMissile = 0;
	}
}
