/*
 * Holds static game settings and state that every scene shares without an instance; nothing here
 * is saved, so each launch starts from these initial values.
 */
using UnityEngine;

public static class GameConstantsLocal
{
    public static int levelNumber;
    public static string PLAYER_PREF_LEVELS_UNLOCKED = "levels_unlocked";
    public static int LevelCount = 1;
    public static int gamePlayCount = 0;
    public static float TimeForWave = 10f;
    public static int life = 10;
    public static int sound = 1;
    public static int selectedVehicle;
    public static bool controls;
    public static GameObject player;
    public static int clickedVideo = 0;
}
