/*
 * One row of the hold panel: shows a good's name and count from the shared controller's hold and
 * lets the player throw cargo away in steps of the good's divider. Throw removes that many through
 * Hold.Dec and redraws the row.
 */
using UnityEngine;

public class GuiHoldItem : MonoBehaviour
{
    public Good good;
    public UILabel title;
    public UILabel countLabel;
    public UIButton throwButton;

    private int divider;
    /// <summary>
    /// Keeps its previous value when there is no controller, so the row then shows the last known
    /// count.
    /// </summary>
    private int count;

    // Use this for initialization
    protected void Start ()
    {
        useGUILayout = false;
        // Read once at Start; this is the amount each throw removes.
        divider = Hold.GetDivider(good);
	}

    public void UpdateItem()
    {
        var controller = Controller.sharedController;
        if (controller)
        {
            var hold = controller.hold;
            count = hold.GetCount(good);
        }
        title.text = Hold.GetName(good);
        countLabel.text = count.ToString("#,##0");
        // Throwing is offered only while the count is above zero.
        throwButton.gameObject.SetActiveRecursively(count > 0);
    }

    protected void Throw(GameObject sender)
    {
        print("Throw");
        Throw(divider);
        UpdateItem();
    }

    private void Throw(int acount)
    {
        var controller = Controller.sharedController;
        if (controller)
        {
            var hold = controller.hold;
            Google.analytics.logEventAction("throw " + good);
            hold.Dec(good, acount);
        }
        UpdateItem();
    }
}
