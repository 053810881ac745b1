/*
 * One save-slot row. UpdateSlot treats an empty title as an empty slot and shows "Empty" with no
 * erase button. Erase asks for confirmation, then clears the slot's data and title. Play records
 * the slot on the shared game, then opens the difficulty panel for an empty slot or loads the Sail
 * scene for a saved one.
 */
using UnityEngine;
using System;

public class GuiSlotItem : MonoBehaviour {
  public UIButton eraseButton;
  public UILabel title;
  public int slot;
  public UIPanel difficult;
  public bool isEmpty;

	protected void Start () {

	}
	public void UpdateSlot() {
    string title = Game.GetSlotTitle(slot);
    // The stored title alone decides whether the slot counts as empty.
    isEmpty = String.IsNullOrEmpty(title);
    eraseButton.gameObject.SetActiveRecursively(!isEmpty);
    if(isEmpty) title = "Empty";
    this.title.text = title;
	}

  public void Erase(GameObject sender) {
    Google.analytics.logButtonEvent ("Erase saved game button pressed");    
    // The callback runs after the question dialog has returned to the panel that was current, so
    // the refreshed row is visible.
    GuiRoot.instance.Question("Delete", "Do you really want to delete a saved game?", delegate(bool res) {
      if(res) {
        Google.analytics.logButtonEvent ("Erase saved game Yes button pressed");        
        // Both data and title are cleared, so UpdateSlot then sees the slot as empty.
        Game.SetSlotData(slot, null);
        Game.SetSlotTitle(slot, null);
        UpdateSlot();
      } else {
        Google.analytics.logButtonEvent ("Erase saved game No button pressed");
      }
    });
  }

  public void Play(GameObject sender) {
    // The slot is recorded before branching, so both a new game and a continued game use this
    // slot.
    Game.sharedGame.slot = slot;
    if(isEmpty) {
      Google.analytics.logButtonEvent("Play Empty Game pressed");
      GuiPanels.ShowPanel(difficult.gameObject);            
    } else {
      Google.analytics.logButtonEvent("Play " + Game.GetSlotTitle(slot) + " pressed");      
      Google.analytics.logEventAction("Start Game");
      Application.LoadLevel("Sail");
    }
    Google.analytics.logButtonEvent("Play");
  }
}
