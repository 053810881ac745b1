/*
 * Navigation button: when clicked while enabled and active, logs a page view and a button press
 * under the target panel's name, then shows that panel via GuiPanels.ShowPanel.
 */
using UnityEngine;

public class GuiPanelShow : MonoBehaviour {

    public GameObject panel;

	// Use this for initialization
	protected void Start () {
        useGUILayout = false;
	}

    void OnClick()
    {
        if (enabled)
            Send();
    }
	
    void Send()
    {
        if (!gameObject.active) return;

        Google.analytics.logPageView(panel.name);
        Google.analytics.logButtonEvent("Button " + panel.name + " pressed");
        GuiPanels.ShowPanel(panel);
    }
}
