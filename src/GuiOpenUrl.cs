/*
 * Link button: when clicked while enabled and its object is active, logs the button name and opens
 * url with Application.OpenURL.
 */
using UnityEngine;

public class GuiOpenUrl : MonoBehaviour
{
    public string url;
    public string buttonName;

    // Use this for initialization
    protected void Start ()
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
        Google.analytics.logButtonEvent("Pressed "+buttonName);
        Application.OpenURL(url);
    }
}
