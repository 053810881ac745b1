/*
 * A yes/no dialog. Show fills the labels, remembers the panel to return to and a callback, then
 * opens itself. Yes or No reopens that panel before calling the callback with true or false.
 */
using UnityEngine;
using System;

public class GuiQuestion : MonoBehaviour {
  public UILabel title;
  public UILabel text;
  GameObject back;
  Action<bool> handler;
  
  protected void Awake() {
    useGUILayout = false;
  }
  
  public void Show(string title, string text, GameObject back, Action<bool> handler) {
    this.text.text = text;
    this.title.text = title;
    this.back = back;
    this.handler = handler;  
    GuiPanels.ShowPanel(gameObject); 
  }

  protected void Yes(GameObject sender) {
    GuiPanels.ShowPanel(back);
    handler(true);
  }

  protected void No(GameObject sender) {
    GuiPanels.ShowPanel(back);
    handler(false);
  }
}
