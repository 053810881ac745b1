/*
 * On activation, refreshes each save-slot row beneath it, logging a "Slot" page view once per row.
 */
using UnityEngine;


public class GuiSlot : MonoBehaviour {
  protected void Start () {
    useGUILayout = false;
  }

  protected void Activate() {
    foreach(GuiSlotItem item in GetComponentsInChildren<GuiSlotItem>()) {
      Google.analytics.logPageView("Slot");
      item.UpdateSlot();
    }
  }
}
