/*
 * Shows the loaded scene's build index plus one, so scene 0 reads as level 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetCurrentLevelText : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        GetComponent<Text>().text = (Application.loadedLevel+1).ToString();
	}
	
}
