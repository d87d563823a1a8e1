/*
 * Sends the analytics event whose enum value equals the dropdown's selected index.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventGenerator : MonoBehaviour
{
    public Dropdown dd;

	public void SelectedCurrentValue ()
    {
        GoogleAnalytics.instance.SendEvent((GameAnalytics_Events)dd.value);
    }
}
