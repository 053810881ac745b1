/*
 * Failure screen: Restart logs the press and reloads the Sail scene, and activating the panel
 * calls AdMobAdapter.hideBanner with true.
 */
using UnityEngine;

public class GuiFail : MonoBehaviour {

	// Use this for initialization
	protected void Awake () {
		useGUILayout = false;
	}

    protected void Restart()
    {
        Google.analytics.logButtonEvent("Restart pressed");
        Application.LoadLevel("Sail");
    }

    protected void Activate()
    {
        AdMobAdapter.hideBanner(true);
    }
}
