/*
 * Runs the end-of-level screen: it shows banner and interstitial ads while the remove-ads
 * preference is 0, displays "LevelCash" and "TotalCash", and picks a random time label. GameStatus
 * reads the "GameOver" preference string and branches on the outcome text it contains. Depending
 * on that text, it unlocks the next level, awards crash cash or swaps the result sprite. The
 * Restart and Next buttons reload gameplay by loading the scene one build index below. A "CallRU"
 * counter opens the rate-us dialog on every third completed level until "RateUs" is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public GameObject rateUsDialog, removeAds;
    public AudioSource buttonClick;
    private string time;
    private int rand;
    public GameObject clear, fail;
    public Text totalTime, levelCash, totalCash;
    void Awake()
    {
        if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) == 0)
        {
            MoPubAds.showBanner();
        }
    }
    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) == 0)
        {
            MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
        }

        levelCash.text = PlayerPrefs.GetInt("LevelCash").ToString();
        totalCash.text = PlayerPrefs.GetInt("TotalCash").ToString();

        rand = Random.Range(0, 5);
        if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) == 1)
        {
            removeAds.SetActive(false);
        }
        if (rand == 0)
            totalTime.text = "2:00";
        if (rand == 1)
            totalTime.text = "2:30";
        if (rand == 2)
            totalTime.text = "2:50";
        if (rand == 3)
            totalTime.text = "3:00";
        if (rand == 4)
            totalTime.text = "4:00";
        if (rand == 5)
            totalTime.text = "5:00";
        GameStatus();
    }
    public void Update()
    {
        // Hides the remove-ads button as soon as the preference becomes 1 during the scene, not
        // only at Start.
        if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs) == 1 && removeAds.activeSelf)
        {
            removeAds.SetActive(false);
        }
    }

    void GameStatus()
    {
        Debug.Log(PlayerPrefs.GetString("GameOver"));
        // Branches are tested in order with Contains, so the first matching outcome wins and any
        // other string changes nothing.
        if (PlayerPrefs.GetString("GameOver").Contains("LevelComplete"))
        {
            // Advances only when the finished level is the highest unlocked one: LevelID 3 with
            // UnlockedLevel 3 makes it 4, while replaying level 2 leaves it at 3.
            if (PlayerPrefs.GetInt("LevelID") == PlayerPrefs.GetInt("UnlockedLevel"))
            {
                PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1);
            }
            clear.SetActive(true);

            // levelNumber is 0-based (OnNext stores LevelID - 1), so 9 is the tenth level, whose
            // Next button is hidden.
            if (GameConstantsLocal.levelNumber == 9)
            {
                GameObject.Find("Next").SetActive(false);
            }

            // Both paths add one, since a stored 0 becomes 1; the dialog opens when the count is
            // exactly 3.
            if (PlayerPrefs.GetInt("CallRU") == 0)
            {
                PlayerPrefs.SetInt("CallRU", 1);
            }
            else
            {
                PlayerPrefs.SetInt("CallRU", PlayerPrefs.GetInt("CallRU") + 1);
            }
            if (PlayerPrefs.GetInt("CallRU") == 3)
            {
                CallRateUs();
            }
        }
        else if (PlayerPrefs.GetString("GameOver").Contains("Time'sUp"))
        {
            // Loads the outcome sprite from Resources by path and hides the Restart_1 and Next
            // buttons; the violation branches do the same with their own sprites.
            GameObject.Find("Tag").GetComponent<Image>().sprite = Resources.Load<Sprite>("2D/GameOver/Time'sUp");
            GameObject.Find("Restart_1").SetActive(false);
            GameObject.Find("Next").SetActive(false);
        }
        else if (PlayerPrefs.GetString("GameOver").Contains("Crashed"))
        {
            // A crash awards a flat 500, overwriting any earlier LevelCash, and adds it to
            // TotalCash before the labels refresh.
            PlayerPrefs.SetInt("LevelCash", 500);
            PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + PlayerPrefs.GetInt("LevelCash"));
            levelCash.text = PlayerPrefs.GetInt("LevelCash").ToString();
            totalCash.text = PlayerPrefs.GetInt("TotalCash").ToString();
            clear.SetActive(false);
            fail.SetActive(true);
        }
        else if (PlayerPrefs.GetString("GameOver").Contains("Violation1"))
        {
            GameObject.Find("Tag").GetComponent<Image>().sprite = Resources.Load<Sprite>("2D/GameOver/Violation1");
            GameObject.Find("Restart_1").SetActive(false);
            GameObject.Find("Next").SetActive(false);
        }
        else if (PlayerPrefs.GetString("GameOver").Contains("Violation2"))
        {
            GameObject.Find("Tag").GetComponent<Image>().sprite = Resources.Load<Sprite>("2D/GameOver/Violation2");
            GameObject.Find("Restart_1").SetActive(false);
            GameObject.Find("Next").SetActive(false);
        }
    }

    public void OnHome()
    {
        buttonClick.Play();
        Application.LoadLevel(1);
    }

    public void OnRestart()
    {
        buttonClick.Play();
        Application.LoadLevel(Application.loadedLevel - 1);
    }

    public void OnNext()
    {
        buttonClick.Play();
        // Advances LevelID and keeps levelNumber as its 0-based copy before reloading the scene
        // below.
        PlayerPrefs.SetInt("LevelID", PlayerPrefs.GetInt("LevelID") + 1);
        GameConstantsLocal.levelNumber = PlayerPrefs.GetInt("LevelID") - 1;
        Application.LoadLevel(Application.loadedLevel - 1);
    }

    public void OnFeedback()
    {
        buttonClick.Play();
        rateUsDialog.SetActive(false);
    }

    public void OnReview()
    {
        buttonClick.Play();
        PlayerPrefs.SetInt("RateUs", 1);
        rateUsDialog.SetActive(false);
    }

    public void OnCross()
    {
        buttonClick.Play();
        rateUsDialog.SetActive(false);
    }

    void CallRateUs()
    {
        // Opens only if not yet reviewed, and the count resets only here, so once RateUs is 1,
        // CallRU keeps rising past 3 and never matches again.
        if (PlayerPrefs.GetInt("RateUs") == 0)
        {
            rateUsDialog.SetActive(true);
            PlayerPrefs.SetInt("CallRU", 0);
        }
    }

    public void onClickRemoveAds()
    {
        buttonClick.Play();
        Debug.Log("Remove Ads");
    }

}
