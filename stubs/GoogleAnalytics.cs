// Stand-in for the Google Analytics plug-in: no analytics service is reachable, so each hit is logged.
using UnityEngine;

public enum GameAnalytics_Views { MainMenu }

// The events are picked by number in the game's dropdown.
public enum GameAnalytics_Events { }

public class GoogleAnalytics
{
    public static GoogleAnalytics instance = new GoogleAnalytics();
    public void SendEvent(GameAnalytics_Events gameEvent) => Debug.Log("Analytics: event " + gameEvent);
    public void SendlogForView(GameAnalytics_Views view) => Debug.Log("Analytics: view " + view);
}
