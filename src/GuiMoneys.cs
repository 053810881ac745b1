/*
 * Money label that tracks the controller's funds: subscribes to ControllerMoneysChanged while
 * enabled, draws the current value once through Controller.Run on enable, and logs each value it
 * shows.
 */
using UnityEngine;

public class GuiMoneys : MonoBehaviour
{
    private UILabel label;

    // Use this for initialization
    protected void Awake()
    {
        useGUILayout = false;
        label = GetComponentInChildren<UILabel>();
    }

    protected void OnEnable()
    {
        Messenger<Controller>.AddListener("ControllerMoneysChanged", updateMoneys);
        Controller.Run(updateMoneys);
    }

    protected void OnDisable()
    {
        // Pairs with the subscription in OnEnable, so a disabled label gets no updates.
        Messenger<Controller>.RemoveListener("ControllerMoneysChanged", updateMoneys);
    }

    protected void updateMoneys(Controller controller)
    {
        label.text = controller.moneys.ToString("$#,##0");
        Google.analytics.logEventAction("Money Changed", controller.moneys);
    }
}
