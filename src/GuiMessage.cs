/*
 * Message dialog: Show fills title and text, logs both, remembers the panel to return to and
 * displays itself through its parent GuiPanels; Close shows that remembered panel again.
 */
using UnityEngine;

public class GuiMessage : MonoBehaviour
{
    public UILabel text;
    public UILabel title;

    private GameObject back;

    // Use this for initialization
    protected void Awake()
    {
        useGUILayout = false;
    }

    public void Show(string title, string text, GameObject back)
    {
        this.text.text = text;
        this.title.text = title;
        this.back = back;

        Google.analytics.logEventAction("Message title "+title);
        Google.analytics.logEventAction("Message text "+text);

        var panels = GameObjectHelper.GetParentComponent<GuiPanels>(this);
        if (panels)
        {
            panels.Show(gameObject);
        }
    }

    protected void Close(GameObject sender)
    {
        Google.analytics.logButtonEvent("Close message");

        // Looks up the GuiPanels above the back panel rather than above this dialog, so the return
        // goes through the panel set that owns back.
        var panels = GameObjectHelper.GetParentComponent<GuiPanels>(back);
        if (panels)
        {
            panels.Show(back);
        }
    }
}
