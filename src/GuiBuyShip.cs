/*
 * Shipyard purchase panel that pages through the current port's ships, shows the selected ship's
 * stats and price, aims the camera at its model and asks for confirmation before buying. Activate
 * resets to the first ship, while NextShip and PrevShip pass the stepped index through
 * ArrayUtils.Clamp and refresh. updateView reloads the ship list from the controller on every
 * refresh and sets current, which Buy then reads. Buy asks through a question dialog and, on yes,
 * calls NewShip and switches to the shipyard panel.
 */
using UnityEngine;

public class GuiBuyShip : MonoBehaviour
{
    public UIButton buy;
    public UIButton next;
    public UIButton prev;
    public UILabel title;
    public UILabel info;
    public GameObject shipyard;

    private ShipFake[] ships;
    private int currentIndex;
    private Ship current;

    // Use this for initialization
    protected void Start()
    {
        useGUILayout = false;
        currentIndex = 0;
    }

    protected void Activate()
    {
        Google.analytics.logPageView("BuyShip");
        // Each activation starts browsing again from the first ship.
        currentIndex = 0;
        updateView();
    }

    public void Buy(GameObject sender)
    {
        // Copied into a local so the dialog callback uses the ship shown at click time, even if a
        // later refresh changes the field before the answer arrives.
        var current = this.current;
        Controller.Run(controller =>
        {
            var question = string.Format("A you sure want to buy {0} for {1}$?",
                        current.title, controller.GetShipPrice(current));

            GuiRoot.instance.Question(string.Empty, question, res =>
            {
                Google.analytics.logButtonEvent("BuyShip Button");
                // Both answers are logged; only yes calls NewShip and leaves for the shipyard
                // panel.
                if (res)
                {
                    Google.analytics.logEventAction("Buy ship "+current.model, controller.GetShipPrice(current));
                    Google.analytics.logButtonEvent("Buy new ship yes button");
                    controller.NewShip(current);
                    GuiPanels.ShowPanel(shipyard);
                }
                else
                {
                    Google.analytics.logButtonEvent("Buy new ship no button");
                }
            });
        });
    }

    public void NextShip()
    {
        currentIndex = ArrayUtils.Clamp(ships, currentIndex + 1);
        updateView();
    }

    public void PrevShip()
    {
        currentIndex = ArrayUtils.Clamp(ships, currentIndex - 1);
        updateView();
    }

    private void updateView()
    {
        Controller.Run(controller =>
        {
            // get possible ships
            ships = controller.port.ships;
            current = ships[currentIndex].shipSource;
            // Next is hidden on the last ship and prev on the first, e.g. with 3 ships index 2
            // shows only prev and index 0 shows only next.
            next.gameObject.SetActiveRecursively(currentIndex < ships.Length - 1);
            prev.gameObject.SetActiveRecursively(currentIndex > 0);
            // Buy is shown when the money covers the price.
            buy.gameObject.SetActiveRecursively(controller.moneys >= controller.GetShipPrice(current));

            // update current view
            info.text = string.Format(
                "Armor:\t {0:#,##0}\nSpeed:\t {1:#,##0} Knots\nCapacity:\t {2:#,##0}\nCannons:\t {3:#,##0}\nPower:\t {4:#,##0}\nRequired level:\t{5}\nPrice:\t {6:#,##0}$",
                current.life, current.speed * 4, current.cargoCapacity, current.cannonCount, current.cannonDamage, current.requiredLevel + 1, controller.GetShipPrice(current));
            // Info shows speed multiplied by 4 as knots and the required level plus one.
            title.text = current.title;

            // update camera
            var camera = CameraOperator.Get();
            var shipFake = ships[currentIndex];
            var t = shipFake.transform;
            // Camera sits 8 units ahead of the ship model, 3 units to its left and 2 up, looking
            // at a point 1 unit above the model's origin.
            camera.point = t.position + t.forward * 8f - t.right * 3f + new Vector3(0f, 2f, 0f);
            camera.look = t.position + Vector3.up;
        });
    }
}
