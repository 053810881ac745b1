/*
 * Button that, when clicked while enabled and active, logs a page view for the target panel and a
 * fixed Catch Not Now event, then shows that panel.
 */
using UnityEngine;

public class GuiPanelShowCatch : MonoBehaviour
{

    public GameObject panel;

    // Use this for initialization
    protected void Start()
    {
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
        Google.analytics.logButtonEvent("Button Catch Not Now pressed");
        GuiPanels.ShowPanel(panel);
    }
}
