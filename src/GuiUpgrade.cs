/*
 * Shipyard screen. On activation, and after each upgrade, updateItems copies the ship's cannon,
 * armor and sail levels and their upgrade prices into the three items, then aims the camera at the
 * ship. Each upgrade handler asks the controller to perform the upgrade before refreshing.
 */
using UnityEngine;

public class GuiUpgrade : MonoBehaviour {
  public GuiUpgradeItem cannon;
  public GuiUpgradeItem armor;
  public GuiUpgradeItem sails;

  protected void Start () {
    useGUILayout = false;
  }

  protected void Activate() {
    Controller.Run(updateItems);
    Google.analytics.logPageView("Upgrade shipyard");
  }

  protected void UpgradeCannon(GameObject sender) {
    Controller.Run(delegate(Controller controller) {
      controller.UpgradeCannon();
      updateItems(controller);
    });
  }

  protected void UpgradeArmor(GameObject sender) {
    Controller.Run(delegate(Controller controller) {
      controller.UpgradeArmor();
      updateItems(controller);
    });
  }

  protected void UpgradeSails(GameObject sender) {
    Controller.Run(delegate(Controller controller) {
      controller.UpgradeSails();
      updateItems(controller);
    });
  }

  void updateItems (Controller controller) {
    cannon.level = controller.ship.levelCannon;
    // The price shown is the one for the current level, so it changes after each upgrade.
    cannon.price = controller.GetUpgradePrice(controller.ship.levelCannon);
    cannon.UpdateItem();
    armor.level = controller.ship.levelArmor;
    armor.price = controller.GetUpgradePrice(controller.ship.levelArmor);
    armor.UpdateItem();
    sails.level = controller.ship.levelSail;
    sails.price = controller.GetUpgradePrice(controller.ship.levelSail);
    sails.UpdateItem();

    CameraOperator oper = CameraOperator.Get();
    Transform t = controller.ship.transform;
    // The camera looks at a point 2 units above and 2 ahead of the ship, from 4 units to its
    // right, 2 further ahead and 2 higher.
    oper.look = t.position + new Vector3(0, 2, 0) + t.forward * 2;
    oper.point = oper.look + t.right * 4 + t.forward * 2 + Vector3.up * 2;
  }
}
