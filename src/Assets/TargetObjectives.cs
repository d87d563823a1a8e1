/*
 * Counts collected objectives and shows the tally as "collected/total". When the count equals
 * totalObjectives, it records LevelComplete, pays levelReward into TotalCash and loads the
 * GameOver scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetObjectives : MonoBehaviour {
	public Text countText;
	public int totalObjectives;
	public int levelReward;
	int collected;

	void Start () {
		countText.text = collected + "/" + totalObjectives;
	}

	public void updateCount () {
		collected++;
		countText.text = collected + "/" + totalObjectives;
		if (collected == totalObjectives) {
			PlayerPrefs.SetString ("GameOver", "LevelComplete");
			PlayerPrefs.SetInt ("LevelCash", levelReward);
			PlayerPrefs.SetInt ("TotalCash", PlayerPrefs.GetInt ("TotalCash") + levelReward);
			Application.LoadLevel ("GameOver");
		}
	}
}
