// Stand-in for the MoPub ads plug-in, as the game calls it: no ad network is reachable, so it logs what it would show.
// Rewarded video answers as the native plug-in does, by SendMessage to the player's object (tag "User") at the end of
// the next frame: the game's frames go on while an ad loads or plays.
using System.Collections.Generic;
using UnityEngine;

public enum MoPubAdPosition { BOTTOM_CENTER }

public static class MoPubAds
{
    public const string _RemoveAdPrefs = "Ads";
    public const string _bannerAdUnitId = "banner";
    public const string _interstitialOnSelectionId = "interstitial_selection";
    public const string _interstitialOnGpEndId = "interstitial_gameplay_end";
    public const string _HeyZappVideoRewardId = "rewarded_video";
    static string banner;
    static HashSet<string> loaded = new HashSet<string>();
    static bool rewardInitialized, rewardLoaded;

    public static void initBanner(string adUnitId, MoPubAdPosition position)
    {
        banner = adUnitId;
        Debug.Log("MoPub: banner " + adUnitId + " at " + position);
    }

    public static void showBanner() => Debug.Log("MoPub: show banner " + banner);
    public static void hideBanner() => Debug.Log("MoPub: hide banner " + banner);
    public static void loadAd(string adUnitId) => loaded.Add(adUnitId);

    public static void showAd(string adUnitId) =>
        Debug.Log("MoPub: interstitial " + adUnitId + (loaded.Contains(adUnitId) ? " shown" : " not loaded"));

    public static void initializeRewardVideo(string adUnitId) => rewardInitialized = true;

    public static void requestRewardVideo(string adUnitId)
    {
        rewardLoaded = rewardInitialized;
        Answer(rewardLoaded ? "onloaded" : "onfail");
    }

    public static void showRewardVideo(string adUnitId)
    {
        Answer(rewardLoaded ? "oncomplete" : "onfailtoshow");
        rewardLoaded = false;
    }

    static void Answer(string message)
    {
        Debug.Log("MoPub: rewarded video " + message);
        UnityPlayer.answers.Add(() => GameObject.FindWithTag("User")?.SendMessage(message));
    }
}
