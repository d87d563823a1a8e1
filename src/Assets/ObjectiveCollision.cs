/*
 * Tracks the player vehicle's health, survival timer, objective pickups and end of round.
 * Collisions with traffic or pursuer tags, and calls to HeliHit, each remove one life and 0.1 of
 * the life bar, followed by 2 seconds of immunity. OnTriggerStay counts down shared shot counters
 * while a weapon flag is set and disables a pursuer when a counter drops below zero. FixedUpdate
 * drains the survival bar at a rate chosen in Start. When that bar empties or life reaches 0 or
 * -1, checkScenerio runs once. It either starts the caught sequence or offers a rewarded video
 * with a five-second countdown, whose ad callbacks restore or end the run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ObjectiveCollision : MonoBehaviour {
	public TargetObjectives tObjectives;
	public AudioSource blast;
	GameObject target;
	public GameObject Display;
	/// <summary>
	/// These are static, so they hold the latest target marker and aim flag for every instance and
	/// for any script that reads them.
	/// </summary>
	public static GameObject hit = null;
	public static bool looker = false;
	bool BikeHit = true;  
	/// <summary>
	/// Both bars run from 1 down toward 0 and set the x scale of survivalTime and bike_life.
	/// </summary>
	public float survivalBar = 1;
	public float lifeBar = 1;
	/// <summary>
	/// Shot counters are shared across all targets. See OnTriggerStay for how many physics steps a
	/// kill takes.
	/// </summary>
	int mGun = 120;
	int gMissile = 10; 
	public Image image;
	bool fading;
	public GameObject CaughtAnimation;
	public RectTransform survivalTime, bike_life;
	float survivalRatio;
	public AudioSource buttonClick;
	public Text count;
	public GameObject rewardedVideoDialog;
	bool rewardedVideoLoaded;
	bool scenerioChecked;


	
	void Awake(){
		
		MoPubAds.hideBanner ();

	}
	
	void Start () {
		MoPubAds.requestRewardVideo ( MoPubAds._HeyZappVideoRewardId );
		// Time scale is global and showVideo sets it to 0, so it is reset before play starts.
		Time.timeScale =1f;
		GameConstantsLocal.life = 10;
		// The bar loses survivalRatio per second, so it empties in 1/survivalRatio seconds. For
		// example, vehicle 0 before level 3 takes 1/0.003, about 333 s, and a rate of 0.02 takes
		// 50 s. Any other vehicle index leaves the rate at 0, so the bar never drains.
		if(GameConstantsLocal.selectedVehicle==0){
			
			if(GameConstantsLocal.levelNumber < 3){
				survivalRatio = 0.003f;
			}else{
				survivalRatio = 0.02f;
			}
		}
		if(GameConstantsLocal.selectedVehicle==1){

			if(GameConstantsLocal.levelNumber < 6){
				survivalRatio = 0.002f;
			}else{
				survivalRatio = 0.02f;
			}
		}
		
		if(GameConstantsLocal.selectedVehicle==2){

			if(GameConstantsLocal.levelNumber < 8){
				survivalRatio = 0.0009f;
			}else{
				survivalRatio = 0.02f;
			}
		}
		
		if(GameConstantsLocal.selectedVehicle==3){

			if(GameConstantsLocal.levelNumber < 10){
				survivalRatio = 0.0005f;
			}else{
				survivalRatio = 0.01f;
			}
		}
		
		if(GameConstantsLocal.selectedVehicle==4){

			if(GameConstantsLocal.levelNumber < 10){
				survivalRatio = 0.0005f;
			}else{
				survivalRatio = 0.01f;
			}
		}
	}
	void FixedUpdate(){
		Survival ();
	}
	void Update()
	{
		
		Debug.Log (fading + "  " + image.color.a);

		// Fade trace from alpha 1: the third branch gives 0.7, then the first branch gives 0.45,
		// then 0.2, then -0.05. The last branch then adds 1 (giving 0.95), clears fading and hides
		// the image, so the next popupOff starts from a nearly opaque image.
		if (fading && image.color.a>0 && image.color.a<0.99f) {
						image.color = new Color (image.color.r, image.color.g, image.color.b, (image.color.a-0.25f));
				} 
		else if (fading && image.color.a>0 && image.color.a<0.5f) {
						image.color = new Color (image.color.r, image.color.g, image.color.b, (image.color.a-0.25f));
				} 
		else if (fading  && image.color.a>0) {
						image.color = new Color (image.color.r, image.color.g, image.color.b, (image.color.a-0.3f));
				} 
		else if (image.color.a <= 0) {
						image.color = new Color (image.color.r, image.color.g, image.color.b, (image.color.a+1));
						fading = false;
						image.gameObject.SetActive (false);
				}
		// Ten hits take life from 10 to 0. checkScenerio's own flag keeps these per-frame calls
		// from repeating it.
		if (GameConstantsLocal.life == 0 || GameConstantsLocal.life == -1) {
						checkScenerio ();
				}
		}

	void OnCollisionEnter (Collision c)
	{
		// BikeHit gives 2 seconds of immunity after a hit, so one long contact costs a single
		// life.
		if (BikeHit) {
			if (c.gameObject.tag == "TrafficCar" || c.gameObject.tag == "Bike1" || c.gameObject.tag == "Bike2" || c.gameObject.tag == "Car1" || c.gameObject.tag == "Car2" || c.gameObject.tag == "Heli1" || c.gameObject.tag == "Heli2") {
				Debug.Log ("hit with traffic " + c.gameObject.name);
				GameConstantsLocal.life--;
				lifeBar = lifeBar - 0.1f;
				bike_life.localScale = new Vector3 (lifeBar, 1, 1);
				StartCoroutine (ReduceLife (2f));
				BikeHit = false;
		
			}
		}
	}
	void OnTriggerEnter (Collider collision)
	{
	        
		// The non-short-circuit & gives the same result as &&: the pickup counts only when this
		// object is tagged "User".
		if (collision.gameObject.tag == "OBJ" & gameObject.tag == "User") {
			Debug.Log ("OBJ " + collision.gameObject.name);
			collision.gameObject.SetActive (false);
			tObjectives.updateCount ();
		} 
		else if (collision.gameObject.tag == "OBJ1" & gameObject.tag == "User")
		{
			Debug.Log("OBJ1 "+ collision.gameObject.name);
			collision.gameObject.SetActive(false);
			// OBJ1 pickups also show Display, which popupOff later hides.
			Display.SetActive(true);
			tObjectives.updateCount();
		}
	}

	void OnTriggerStay (Collider collision)
	{
		// Each physics step a tagged vehicle stays in the trigger, it becomes the target. A set
		// missile flag takes priority over the gun. With gMissile at 10, eleven steps decrement it
		// to -1 and the twelfth disables the target's agent and pursuit script, shows child 4,
		// stops its wheels and hides it after 5 seconds.
		if (collision.gameObject.tag == "Bike1") {
						target = collision.gameObject;
						hit = target.transform.GetChild (2).gameObject;
						looker = true;
						Debug.Log ("Target " + collision.gameObject.name);
						if (RocketFire.checkMissile == 1) {
								if (gMissile < 0) {
										looker = false;
										StartCoroutine (burn (5f));
										target.GetComponent<NavMeshAgent> ().enabled = false;
										target.transform.GetChild (4).gameObject.SetActive (true);
										target.GetComponent<NavmeshTarget> ().enabled = false;
										Blasted ();
										gMissile = 10;
								} else {
										gMissile--;
										looker = false;
								}
						} else if (GunRotation.checkGun == 1) {
								if (mGun < 0) {
										looker = false;
										StartCoroutine (burn (5f));
										target.GetComponent<NavMeshAgent> ().enabled = false;
										target.transform.GetChild (4).gameObject.SetActive (true);
										target.GetComponent<NavmeshTarget> ().enabled = false;
										Blasted ();
										// The gun counter resets to 60 rather than its initial
										// 120, so the first gun kill takes 122 steps and later
										// ones take 62.
										mGun = 60;
								} else {
										mGun--;
										looker = false;
								}
						}
				} else if (collision.gameObject.tag == "Bike2") {
						target = collision.gameObject;
						hit = target.transform.GetChild (2).gameObject;
						looker = true;	
						Debug.Log ("Target " + collision.gameObject.name);
						if (RocketFire.checkMissile == 1) {
								if (gMissile < 0) {
										looker = false;
										target.GetComponent<NavMeshAgent> ().enabled = false;
										target.transform.GetChild (4).gameObject.SetActive (true);
										target.GetComponent<NavmeshTarget> ().enabled = false;
										Blasted ();
										StartCoroutine (burn (5f));
										gMissile = 10;
								} else {
										gMissile--;
										looker = false;
								}
						} else if (GunRotation.checkGun == 1) {
								if (mGun < 0) {
										looker = false;
										StartCoroutine (burn (5f));
										target.GetComponent<NavMeshAgent> ().enabled = false;
										target.transform.GetChild (4).gameObject.SetActive (true);
										target.GetComponent<NavmeshTarget> ().enabled = false;
										Blasted ();
										mGun = 60;
								} else {
										mGun--;
										looker = false;
								}
						}
				} else if (collision.gameObject.tag == "Car1") {
						target = collision.gameObject;
						hit = target.transform.GetChild (2).gameObject;
						looker = true;
						Debug.Log ("Target " + collision.gameObject.name);
						if (RocketFire.checkMissile == 1) {
								if (gMissile < 0) {
										looker = false;
										StartCoroutine (burn (5f));
										target.GetComponent<NavMeshAgent> ().enabled = false;
										target.transform.GetChild (4).gameObject.SetActive (true);
										target.GetComponent<NavmeshTarget> ().enabled = false;
										Blasted ();
										gMissile = 10;
								} else {
										gMissile--;
								}
						} else if (GunRotation.checkGun == 1) {
								if (mGun < 0) {
										looker = false;
										StartCoroutine (burn (5f));
										target.GetComponent<NavMeshAgent> ().enabled = false;
										target.transform.GetChild (4).gameObject.SetActive (true);
										target.GetComponent<NavmeshTarget> ().enabled = false;
										Blasted ();
										mGun = 60;
								} else {
										mGun--;
								}
						}
				} else if (collision.gameObject.tag == "Car2") {
						target = collision.gameObject;
						hit = target.transform.GetChild (2).gameObject;
						looker = true;
						Debug.Log ("Target " + collision.gameObject.name);
						if (RocketFire.checkMissile == 1) {
								if (gMissile < 0) {
										looker = false;
										StartCoroutine (burn (5f));
										target.GetComponent<NavMeshAgent> ().enabled = false;
										target.transform.GetChild (4).gameObject.SetActive (true);
										target.GetComponent<NavmeshTarget> ().enabled = false;
										Blasted ();
										gMissile = 10;
								} else {
										gMissile--;
								}
						} else if (GunRotation.checkGun == 1) {
								if (mGun < 0) {
										looker = false;
										StartCoroutine (burn (5f));
										target.GetComponent<NavMeshAgent> ().enabled = false;
										target.transform.GetChild (4).gameObject.SetActive (true);
										target.GetComponent<NavmeshTarget> ().enabled = false;
										Blasted ();
										mGun = 60;
								} else {
										mGun--;
								}
						}
				}
		}

	void OnTriggerExit (Collider collision)
	{
		// Any collider leaving clears looker, whether or not it was a target.
		looker = false;

	}

	IEnumerator Waiting(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		looker = false;
		target.SetActive(false);
		StartCoroutine(Waiters (0.5f));

	}
	IEnumerator Waiters(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		}
	IEnumerator Waitobj(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		
	}
	IEnumerator ReduceLife(float waitTime){
		yield return new WaitForSeconds(waitTime);
		BikeHit=true;
		}
	/// <summary>
	/// Same damage rule as OnCollisionEnter, and it shares its BikeHit immunity window. Pursuers
	/// call it from outside.
	/// </summary>
	public void HeliHit(){
		if(BikeHit){
			GameConstantsLocal.life--;
			lifeBar = lifeBar - 0.1f;
			bike_life.localScale = new Vector3 (lifeBar, 1, 1);
			StartCoroutine (ReduceLife (2f));
			BikeHit = false;
		}
		}

		/// <summary>
		/// Closes the pickup popup and starts the fade-out handled in Update.
		/// </summary>
		public void popupOff(){
		Display.SetActive(false);
		Time.timeScale = 1;
		image.gameObject.SetActive (true);
		fading = true;
	}
	
	void Survival(){
		Debug.Log ("Survival");

		if(survivalBar>0 ){
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so the drain per second
			// matches survivalRatio.
			survivalBar = survivalBar-survivalRatio*Time.deltaTime;
			survivalTime.localScale = new Vector3(survivalBar,1,1);
		}
		else {
			Debug.Log ("check scenrio calling");
			// Once the bar reaches 0 this is called every step, and scenerioChecked makes only the
			// first call act.
			checkScenerio();
		}
		
	}

	/// <summary>
	/// Runs once per failure. oncomplete and onfailtoshow clear the flag so that a later failure is
	/// handled again.
	/// </summary>
	public void checkScenerio ( ) {

		if (scenerioChecked) return;
		scenerioChecked = true;
		Debug.Log ("check scenrio");
		// A value of 1 means a video was already offered this run, so a second failure goes
		// straight to the caught sequence.
		if (GameConstantsLocal.clickedVideo >= 1) {
			Debug.Log ("clicked >1");
			StartCoroutine (Die (3f));
			blast.Play ();
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			gameObject.transform.GetChild(0).gameObject.SetActive( true);
		} else if (GameConstantsLocal.clickedVideo == 2) {
			Debug.Log ("clicked ==2");
			PlayerPrefs.SetString ("GameOver", "Crashed");
			Application.LoadLevel ("Gameover");
		} else if (GameConstantsLocal.clickedVideo == 0) {
			Debug.Log ("clicked ==0");
			// With no video used yet, the dialog opens and W1 starts the countdown.
			rewardedVideoDialog.SetActive (true);
			StartCoroutine (W1 (1f));
		}else {
			Debug.Log ("else");
			PlayerPrefs.SetString ("GameOver", "Crashed");
			Application.LoadLevel ("GameOver");
		}

	}
	/// <summary>
	/// While timeScale is 0, WaitForSeconds coroutines such as the countdown are suspended until
	/// time resumes.
	/// </summary>
	public void showVideo()
	{

		buttonClick.Play ();
			Time.timeScale = 0f;
			GameConstantsLocal.clickedVideo = 1;
			MoPubAds.showRewardVideo (MoPubAds._HeyZappVideoRewardId);

	}

	/// <summary>
	/// Reward granted: both bars and life are refilled, and the survival bar is set just under 1 so
	/// it reads as not yet full.
	/// </summary>
	public void oncomplete(){
		survivalBar = 1;
		GameConstantsLocal.life = 10;
		lifeBar = 1;
		survivalBar = survivalBar-0.0001f;
		bike_life.localScale = new Vector3(lifeBar,1,1);
		survivalTime.localScale = new Vector3(survivalBar,1,1);
				
		rewardedVideoDialog.SetActive(false);
		Time.timeScale = 1;
		// clickedVideo stays 1, so the next failure takes the caught sequence instead of offering
		// another video.
		scenerioChecked = false;
	}

	/// <summary>
	/// Resets clickedVideo to 0 so a failure can offer the video again.
	/// </summary>
	public void onloaded(){
		GameConstantsLocal.clickedVideo = 0;
	}

	/// <summary>
	/// This only resumes time. scenerioChecked stays set, so checkScenerio is not run again.
	/// </summary>
	public void onfail(){
		Time.timeScale = 1f;
	}
	/// <summary>
	/// Clearing the flag lets the next Update or Survival call rerun checkScenerio, and with
	/// clickedVideo at 1 that leads to the caught sequence.
	/// </summary>
	public void onfailtoshow(){
		Time.timeScale = 1f;
		scenerioChecked = false;
		}

	/// <summary>
	/// W1 through W5 chain one second apart, showing 4 down to 0. Each step hides the dialog once a
	/// video has been chosen.
	/// </summary>
	IEnumerator W1(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		count.text = "4";
		if (GameConstantsLocal.clickedVideo == 1 || GameConstantsLocal.clickedVideo == 2){
			rewardedVideoDialog.SetActive(false);
		}
		StartCoroutine(W2 (1f));
	}
	IEnumerator W2(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		count.text = "3";
		if(GameConstantsLocal.clickedVideo == 1 || GameConstantsLocal.clickedVideo == 2){
			rewardedVideoDialog.SetActive(false);
		}
		StartCoroutine(W3 (1f));
	}
	IEnumerator W3(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		count.text = "2";
		if(GameConstantsLocal.clickedVideo == 1 || GameConstantsLocal.clickedVideo == 2){
			rewardedVideoDialog.SetActive(false);
		}
		StartCoroutine(W4 (1f));
	}
	IEnumerator W4(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		count.text = "1";
		if(GameConstantsLocal.clickedVideo == 1 || GameConstantsLocal.clickedVideo == 2){
			rewardedVideoDialog.SetActive(false);
		}
		StartCoroutine(W5 (1f));
	}
	IEnumerator W5(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		count.text = "0";
		// If no video was chosen by the end of the count, the run ends.
		if(GameConstantsLocal.clickedVideo == 0){
			PlayerPrefs.SetString("GameOver","Crashed");
			Application.LoadLevel("GameOver");
		}
		else {
			rewardedVideoDialog.SetActive(false);
		}
	}
	/// <summary>
	/// Shows the caught animation, then Caught loads the GameOver scene 4 seconds later.
	/// </summary>
	IEnumerator Die(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		CaughtAnimation.SetActive(true);
		StartCoroutine(Caught(4f));
	}
	IEnumerator Caught(float waitTime){
		yield return new WaitForSeconds(waitTime);
		PlayerPrefs.SetString("GameOver","Crashed");
		Application.LoadLevel("GameOver");}
	/// <summary>
	/// Hides whatever target holds when the 5 seconds end.
	/// </summary>
	IEnumerator burn(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		target.SetActive(false);
	}
	/// <summary>
	/// Stops the spinners on the target's first four children, matching the pursuer's own stop
	/// step.
	/// </summary>
	void Blasted(){
		target.transform.GetChild(0).GetComponent<WheelRotate>().enabled = false;
		target.transform.GetChild(1).GetComponent<WheelRotate>().enabled = false;
		target.transform.GetChild(2).GetComponent<WheelRotate>().enabled = false;
		target.transform.GetChild(3).GetComponent<WheelRotate>().enabled = false;

		}
	/// <summary>
	/// Called by a pursuer that stays close for 7 seconds. It freezes physics and starts the caught
	/// sequence after 1 second.
	/// </summary>
	public void Busted(){
		gameObject.GetComponent<Rigidbody>().isKinematic = true;
		StartCoroutine(Die(1f));
		}
}
