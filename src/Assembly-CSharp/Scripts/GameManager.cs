using UnityEngine;

// The level being played: the same as PlayerPrefs "LevelID" (1 to 10).
public class GameManager
{
    public static GameManager instance = new GameManager();

    public int LevelNumber
    {
        get { return PlayerPrefs.GetInt("LevelID"); }
        set
        {
            PlayerPrefs.SetInt("LevelID", value);
            GameConstantsLocal.levelNumber = value - 1;
        }
    }
}
