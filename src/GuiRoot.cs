/*
 * Persistent GUI hub. The first instance becomes the static instance and survives scene loads; any
 * later copy is destroyed in Awake. It opens dialogs and the purchase panels over the current
 * panel, remembering it as the one to return to. It switches panels on controller messages and
 * shows timed hint animations. Loading scene index 0 brings back the main menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuiRoot : MonoBehaviour {
  public static GuiRoot instance;

  public GuiMessage message;
  public GuiQuestion question;
  public GuiPanels panels;
  public GuiInappState inappState;
  public GuiInapp inapp;

  public GameObject sail;
  public GameObject port;
  public GameObject quest;
  public GameObject fail;  
  public GameObject mainMenu;

  public UILabel hint;
  
  protected void Awake() {
    // A second copy, such as the one in a reloaded scene, is destroyed at once, so instance keeps
    // pointing at the first.
    if(instance) {
      DestroyImmediate(this.gameObject);
      return;
    }
    instance = this;
    useGUILayout = false;
    DontDestroyOnLoad(gameObject);
    // The hint stays hidden until a "Hint" message arrives.
    hint.gameObject.SetActiveRecursively(false);
  }

  protected void Start () {
    Game game = Game.sharedGame;
  }

  public void Message(string title, string text) {    
    // The panel open at call time is given as the back target, so closing the message returns to
    // it.
    message.Show(title, text, panels.currentPanel);
  }

  public void Question(string title, string text, Action<bool> handler) {    
    question.Show(title, text, panels.currentPanel, handler);
  }

  public void ShowInappState(GameObject sender) {
    // The sender object itself becomes the panel to return to, not the current panel.
    inappState.back = sender;
    GuiPanels.ShowPanel(inappState.gameObject); 
  }

  public void GetMoreCoins(GameObject sender) {
    Google.analytics.logButtonEvent("Get More Coins");
    inapp.back = panels.currentPanel;
    GuiPanels.ShowPanel(inapp.gameObject);
  }

  protected void OnEnable() {
    // Controller state changes arrive as named messages, each mapped to the panel shown for that
    // state.
    Messenger<Controller>.AddListener("ControllerSail", controllerSail);
    Messenger<Controller>.AddListener("ControllerPort", controllerPort);    
    Messenger<Controller>.AddListener("ControllerQuest", controllerQuest);
    Messenger<Controller>.AddListener("ControllerFail", controllerFail);
    Messenger<string>.AddListener("Hint", showHint);
  }

  protected void OnDisable() {
  }

  void controllerSail(Controller controller) {
    print ("Sail");
    GuiPanels.ShowPanel(sail);
  }

  void controllerPort(Controller controller) {
    GuiPanels.ShowPanel(port);    
  }
  
  void controllerQuest(Controller controller) {
    GuiPanels.ShowPanel(quest);
  }

  void controllerFail(Controller controller) {
    Google.analytics.logEventAction("Fail");
    GuiPanels.ShowPanel(fail);
  }

  /// <summary>
  /// Shows a hint for two seconds; a new hint stops the earlier one's coroutine and restarts the
  /// animation, so it stays its own two seconds.
  /// </summary>
  void showHint(string text) {
    StopCoroutine("showHint2");
    StartCoroutine("showHint2", text);
  }

  IEnumerator showHint2(string message) {
    print("Hint start");
    // Stopping first restarts the animation from the start when a hint replaces one that is still
    // playing.
    hint.animation.Stop(); 
    hint.gameObject.SetActiveRecursively(true);
    hint.text = message;
    hint.animation.Play();
    yield return new WaitForSeconds(2.0F);    
    hint.gameObject.SetActiveRecursively(false);
  }

  protected void OnLevelWasLoaded(int index) {
    // Scene index 0 is treated as the menu scene.
    if(index == 0) GuiPanels.ShowPanel(mainMenu);
  }
}
