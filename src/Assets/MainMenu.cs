/*
 * Runs the main menu: it sets up banner and interstitial ads unless the remove-ads preference is
 * 1, keeps the remove-ads button hidden once it is, and on Escape pauses time behind an exit
 * dialog whose buttons quit or resume.
 */
using UnityEngine;
using UnityEngine.UI;
using Heyzap;

public class MainMenu : MonoBehaviour
{ 
	public GameObject exitDialog;
	public GameObject removeAds;
	public AudioSource buttonClick;
	public GameObject music;
	public static bool firstTime=false;
	
	public MainMenu()
	{

	}

	void Awake(){
		MoPubAds.initializeRewardVideo ( MoPubAds._HeyZappVideoRewardId );

		if (!firstTime) {
						firstTime = true;
		}

		// GetInt returns 0 for an unset key, so ads load by default.
		if(PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) == 0){
			MoPubAds.initBanner(MoPubAds._bannerAdUnitId , MoPubAdPosition.BOTTOM_CENTER);
			MoPubAds.loadAd(MoPubAds._interstitialOnSelectionId);
			MoPubAds.loadAd(MoPubAds._interstitialOnGpEndId);
			MoPubAds.showBanner();
		}
		
		GoogleAnalytics.instance.SendlogForView(GameAnalytics_Views.MainMenu);
	}
	
	void Start () {
		if(PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) == 1)
		{
			removeAds.SetActive(false);
		}
		music.SetActive(true);
	}
	void Update()
	{
		// This is rechecked each frame so the button hides if the preference flips during the
		// session.
		if(PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) == 1 && removeAds.activeSelf)
		{
			removeAds.SetActive(false);
		}
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (!exitDialog.activeSelf ) {
				exitDialog.SetActive (true);
				// Time stays frozen until OnNo sets timeScale back to 1.
				Time.timeScale = 0;
			}
			if(PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) == 0){
				MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
			}


		} 
	}
	public void OnPlay(){
		buttonClick.Play ();
		// Loads the next scene in build order.
		Application.LoadLevel (Application.loadedLevel + 1);
	}
	
	public void OnMoreApps(){
		buttonClick.Play ();
		AGameUtils.moreAppsLink ();
	}
	
	public void OnYes(){
		buttonClick.Play ();
		Application.Quit ();
	}
	
	public void OnNo(){
		buttonClick.Play ();
		exitDialog.SetActive (false);
		Time.timeScale = 1;
	}
	public void onClickRemoveAds()
	{
		buttonClick.Play ();
		Debug.Log("Remove Ads");
	}


}
