/*
 * On a click while the component is enabled and its object active, logs the button name, stores
 * ShowCatch = 1 in player prefs, opens the url and switches to the given panel.
 */
using UnityEngine;

public class GuiopenUrlCatch : MonoBehaviour {    
  public string url;
  public string buttonName; //analytics
  public GameObject panel;
  
  protected void Start () {
    useGUILayout = false;
  }
  
  void OnClick() {
    if (enabled)
      Send();
  }

  void Send() {
    if(!gameObject.active) return;
    Google.analytics.logButtonEvent("Pressed " + buttonName);
    PlayerPrefs.SetInt("ShowCatch", 1);
    // Preferences are saved before opening the url, so the flag is stored even if the app is left.
    PlayerPrefs.Save();
    Application.OpenURL(url);
    GuiPanels.ShowPanel(panel);
  }
}
