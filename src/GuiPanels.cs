/*
 * Panel switcher that keeps one panel active at a time, starting with initialPanel at Start. Show
 * deactivates every listed panel, activates the chosen one and sends it Activate, which panel
 * scripts use to refresh. ShowPanel finds the switcher above a panel's parent.
 */
using UnityEngine;

public class GuiPanels : MonoBehaviour
{
    public GameObject[] panels;
    public GameObject initialPanel;

    public GameObject currentPanel;

    // Use this for initialization
    protected void Awake()
    {
        useGUILayout = false;
    }

    protected void Start()
    {
        useGUILayout = false;
        Show(initialPanel);
    }

    public static void ShowPanel(GameObject obj)
    {
        // An object without a parent is ignored.
        if (obj.transform.parent)
        {
            var panels = GameObjectHelper.GetParentComponent<GuiPanels>(obj.transform.parent);
            if (panels)
            {
                panels.Show(obj);
            }
        }
    }

    public void Show(GameObject panel)
    {
        // Showing the panel that is already current does nothing, so Activate is not sent again.
        if (currentPanel != panel)
        {
            currentPanel = panel;
            foreach (var item in panels)
            {
                item.SetActiveRecursively(false);
            }
            if (currentPanel)
            {
                currentPanel.SetActiveRecursively(true);
                currentPanel.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
