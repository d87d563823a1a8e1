/*
 * Runs a level-select screen whose buttons are named "1" to "10", each with a lock overlay as
 * child 0. SetDefaultLevel unlocks buttons up to "UnlockedLevel" and preselects that level.
 * SelectLevel previews any level but stores LevelID only for unlocked ones. OnSelect converts
 * LevelID to the 0-based GameConstantsLocal.levelNumber before loading the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    public AudioSource buttonClick;
    public GameObject loading;
    public GameObject locked;
    public Sprite[] levelimgs;
    public GameObject LevelImg;
    void Awake()
    {
            
    }

    void Start ()
    {
        if (PlayerPrefs.GetInt("Ads") == 0)
        { 
            MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
        }
        SetDefaultLevel();
    }

    void SetDefaultLevel()
    {
        // A fresh install reads 0, so level 1 is always unlocked.
        if (PlayerPrefs.GetInt("UnlockedLevel") == 0)
        {
            PlayerPrefs.SetInt("UnlockedLevel", 1);
        }

        for (int i = 1; i <= PlayerPrefs.GetInt("UnlockedLevel"); i++)
        {
            GameObject.Find(i.ToString()).transform.GetChild(0).gameObject.SetActive(false);
        }
        PlayerPrefs.SetInt("LevelID", PlayerPrefs.GetInt("UnlockedLevel"));

        // A highlighted button uses the "_2" sprite and a plain one "_1", loaded from Resources by
        // level number.
        GameObject.Find(PlayerPrefs.GetInt("UnlockedLevel").ToString()).GetComponent<Image>().sprite = Resources.Load<Sprite>("2D/LevelSelection/" + PlayerPrefs.GetInt("UnlockedLevel").ToString() + "_2");
    }

    public void SelectLevel(Button button)
    {
        // The preview uses index name - 1, so button "1" shows element 0.
        LevelImg.GetComponent<Image>().sprite = levelimgs[int.Parse(button.name) - 1];
        // An active lock overlay marks a locked level; then only the preview changes.
        if (!GameObject.Find(button.name).transform.GetChild(0).gameObject.activeSelf)
        {
            PlayerPrefs.SetInt("LevelID", int.Parse(button.name));
            GameObject.Find(button.name).GetComponent<Image>().sprite = Resources.Load<Sprite>("2D/LevelSelection/" + button.name + "_2");
            for (int i = 1; i <= 10; i++)
            {
               
                buttonClick.Play();
                if (i == int.Parse(button.name))
                    continue;
                GameObject.Find(i.ToString()).GetComponent<Image>().sprite = Resources.Load<Sprite>("2D/LevelSelection/" + i.ToString() + "_1");
            }
        }
    }
    public void OnBack()
    {
        buttonClick.Play();
        Application.LoadLevel(Application.loadedLevel - 1);
    }

    public void OnSelect()
    {
        buttonClick.Play();
        GameConstantsLocal.levelNumber = PlayerPrefs.GetInt("LevelID") - 1;
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public void OnOK()
    {
        buttonClick.Play();
        locked.SetActive(false);
    }
}
