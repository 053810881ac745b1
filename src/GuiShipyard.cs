/*
 * Runs the shipyard screen: activation hides the buy button, then a Controller.Run callback shows
 * it only when the current port has ships, and shows the repair button when the ship needs repair.
 * Repair asks for confirmation, worded by whether the money covers the price, and repairs only on
 * a yes answer.
 */
using UnityEngine;

public class GuiShipyard : MonoBehaviour
{
    public GameObject buyShipButton;
    public GameObject repairButton;

    protected void Awake()
    {
        useGUILayout = false;
    }

    protected void Activate()
    {
        Google.analytics.logPageView("Shipyard");

        // Stays hidden until updateShipyard decides, so it never shows while port state is
        // unknown.
        buyShipButton.SetActiveRecursively(false);

        Controller.Run(updateShipyard);
    }

    void updateShipyard(Controller controller)
    {
        // The null check short-circuits, so HasShips is never called when there is no port.
        if (controller.port != null && controller.port.HasShips())
        {
            buyShipButton.SetActiveRecursively(true);
        }
        else
        {
            buyShipButton.SetActiveRecursively(false);
        }

        repairButton.SetActiveRecursively(controller.ship.NeedRepair());
    }

    public void Repair(GameObject sender)
    {
        Controller.Run(delegate(Controller controller)
        {
            Ship ship = controller.ship;

            // With zero money only a notice is shown and no question is asked.
            if (controller.moneys == 0)
            {
                Google.analytics.logEventAction("No Money to repair");

                GuiRoot.instance.Message("", "You have no money for repairs.");
            }
            else
            {
                int repairPrice = Controller.sharedController.GetRepairPrice();

                string message = string.Format(@"Do you want to repair the ship for $ {0}?", repairPrice);

                // Example: price 150 with 100 money offers a partial repair for $ 100.
                if (repairPrice > controller.moneys)
                {
                    message = string.Format(@"You want to repair the ship in part for $ {0}?", controller.moneys);
                }


                GuiRoot.instance.Question("", message, delegate(bool res)
                {
                    if (res == true)
                    {
                        Controller.sharedController.RepairShip();

                        GuiRoot.instance.Message("", "Your ship repaired!");

                        Google.analytics.logButtonEvent("Repair ship yes button");
                    }
                    else
                    {
                        Google.analytics.logButtonEvent("Repair ship no button");
                    }
                });
            }
        });
    }
}
