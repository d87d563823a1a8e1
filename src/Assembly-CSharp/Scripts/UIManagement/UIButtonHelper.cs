/*
 * Collects small handlers for UI button events: loading scenes by build index, quitting, and
 * toggling or setting active states. Rate_Us switches from the rate-us dialog to the game-over
 * dialog. LoadNext_Level also advances GameManager.instance.LevelNumber, wrapping from 10 back to
 * 1, before loading the given scene.
 */
using UnityEngine;

/// <summary>
/// UI button helper. This class cotains all the button functionality needed for the UI Buttons
/// </summary>
public class UIButtonHelper : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void feedBack()
    {

    }
    #region function which loads Level
    //function which loads Level
    public void Load_Level(int load_level)
    {
        Debug.Log("[UIButtonHelper]           Load_Level");
        
        // load_level is the build index supplied by the button's event setup.
        Application.LoadLevel(load_level);
    }
    #endregion

    #region Function For More Apps

    public void More_Apps()
    {
        Debug.Log("[UIButtonHelper]           More_Apps");
    }
    #endregion

    #region Function to Handle Rateus Button

    public void RateUs()
    {
        Debug.Log("[UIButtonHelper]           RateUs");
    }

    #endregion

    #region Function For Rate_Us

    public void Rate_Us(GameObject Rate_us_dialogue, GameObject GameOver_Dilogue)
    {
        Debug.Log("[UIButtonHelper]           Rate_Us");
        PlayerPrefs.SetString("rateUs", "rated");
        // Writes preferences to disk at once rather than waiting for a normal quit.
        PlayerPrefs.Save();
        GameOver_Dilogue.SetActive(true);
        Rate_us_dialogue.SetActive(false);
    }

    #endregion

    #region  Function for Exit_Yes

    public void Exit_Yes()
    {
        Debug.Log("[UIButtonHelper]           Exit_Yes");
        // Application.Quit has no effect when running in the Unity editor.
        Application.Quit();
    }

    #endregion

    #region Function For Exit_No

    public void Exit_No(GameObject Exit_Dilougue)
    {
        Debug.Log("[UIButtonHelper]           Exit_No");
        Exit_Dilougue.SetActive(false);
    }

    #endregion

    #region function For Next Level

    //LoadNext_Level
    public void LoadNext_Level(int load_level)
    {
        Debug.Log("[UIButtonHelper]           LoadNext_Level");
        
        // Level numbers run 1 to 10 here: 10 wraps to 1 and any other value goes up by one, so 4
        // becomes 5.
        if (GameManager.instance.LevelNumber == 10)
        {
           
            GameManager.instance.LevelNumber = 1;
        }
        else
        {
          
            GameManager.instance.LevelNumber += 1;
        }
        Application.LoadLevel(load_level);
    }
    #endregion

    #region Function for Toggle Active ObjectState

    public void Toggle_GameObject_ActiveState(GameObject go)
    {
        Debug.Log("[UIButtonHelper]           Toggle_GameObject_ActiveState");
        // Inverts the object's own active flag, so pressing twice restores the original state.
        go.SetActive(!go.activeSelf);
    }
    #endregion

    #region Function for reatart level

    public void Restart_Level(GameObject next)
    {
        Debug.Log("[UIButtonHelper]           Restart_Level");
    }
    #endregion

    #region Set Game object to true
    public void SetActive_True(GameObject obj)
    {
        obj.SetActive(true);
    }
    #endregion

    #region SetActive False For anygame object
    public void SetActive_False(GameObject obj)
    {
        obj.SetActive(false);
    }
    #endregion
}
