/*
 * Shows the hold's count of one ammo good on a fire button's label, refreshed from HoldChanged
 * messages while enabled or on demand through UpdateButton.
 */
using UnityEngine;

public class GuiFireButton : MonoBehaviour
{
    public Good ammo;
    public UILabel label;

    /// <summary>
    /// Last count written to the label; starting at -1 makes the first update with a count of zero
    /// or more write it, and later updates skip unchanged counts.
    /// </summary>
    private int oldCount = -1;

    // Use this for initialization
    protected void Awake()
    {
        useGUILayout = false;
    }

    public void OnEnable()
    {
        Messenger<Hold>.AddListener("HoldChanged", holdChanged);
    }

    public void OnDisable()
    {
        Messenger<Hold>.RemoveListener("HoldChanged", holdChanged);
    }

    public void UpdateButton()
    {
        // Does nothing when there is no shared controller or it has no hold.
        if (Controller.sharedController && Controller.sharedController.hold)
            holdChanged(Controller.sharedController.hold);
    }

    public void holdChanged(Hold hold)
    {
        int i = hold.GetCount(ammo);
        if (i != oldCount)
        {
            oldCount = i;
            label.text = i.ToString();
        }
    }
}
