/*
 * Asks the platform, through Application.OpenURL, to open a store search for the publisher's apps.
 */
using UnityEngine;

public static class AGameUtils {

	public static void moreAppsLink () {
		Application.OpenURL ("market://search?q=pub:AGame");
	}
}
