/*
 * Shows the shared controller's current quest in a dialog and freezes game time while it is open.
 * Activate fills the title, avatar, optional slide image, description and music according to the
 * quest state, and sets which handler the OK button invokes. Each handler logs an analytics event
 * and changes the quest: Reset for a failed quest, Destroy for a completed one, Accept for a new
 * one. It then calls Exit, which shows the port panel when the controller has a port and the sail
 * panel otherwise.
 */
using UnityEngine;

public class GuiQuest : MonoBehaviour {
  public Renderer avatar;
  public UILabel title;
  public UILabel description;
  public UIButtonMessage ok;
  public UITexture texture;
  public UIDraggablePanel dragPanel;
  public GameObject port;
  public GameObject sail;
  /// <summary>
  /// Local y positions of the description label: top when there is no slide image, bottom when a
  /// slide occupies the space above it.
  /// </summary>
  const float top = 84;
  const float bottom = -173;

  protected void Start() {
    useGUILayout = false;
  }

  protected void OnEnable() {
  }

  protected void OnDisable() {
    // Undoes the pause set in Activate, so leaving the dialog by any route restores normal game
    // speed.
    Time.timeScale = 1.0F;
  }

  protected void Activate() {
    AdMobAdapter.hideBanner(true);
    dragPanel.ResetPosition();
    // Game time stays frozen until OnDisable restores it.
    Time.timeScale = .0F;
    Quest quest = Controller.sharedController.quest;
    title.text = quest.title;
    Google.analytics.logPageView("Quest " + quest.title);
    // A state other than Failed, Completed or None leaves the labels, avatar and OK action as they
    // were from the previous activation.
    if(quest.state == Quest.State.Failed) {
      // The OK button's message names the handler below that runs, so this choice decides what
      // confirming does to the quest.
      ok.functionName = "Reset";
      if(quest.actor) {
        avatar.material.mainTexture = quest.actor;
        avatar.enabled = true; 
      } else avatar.enabled = false;
      setSlide(quest.failSlide);
      description.text = quest.failMessage;
      Music.PlayMusic(quest.failMusic);
    } else if(quest.state == Quest.State.Completed) {
      ok.functionName = "Destroy";
      // A completed quest prefers its own actor image, falls back to the quest's general actor,
      // and hides the avatar if neither is set.
      if(quest.completeActor) {
        avatar.material.mainTexture = quest.completeActor;        
        avatar.enabled = true; 
      } else if(quest.actor) {
        avatar.material.mainTexture = quest.actor;
        avatar.enabled = true; 
      } else avatar.enabled = false;
      setSlide(quest.completeSlide);
      description.text = quest.completeMessage;
      Music.PlayMusic(quest.completeMusic);
    } else if(quest.state == Quest.State.None) {
      ok.functionName = "Accept";
      if(quest.actor) {
        avatar.material.mainTexture = quest.actor;
        avatar.enabled = true; 
      } else avatar.enabled = false;
      setSlide(quest.descriptionSlide);
      // Example: description "Find the ship", task "Sink it" and points 100 give the paragraphs
      // "Find the ship", "Task:Sink it" and "Reward:100".
      description.text = quest.description + "\n\nTask:" + quest.task + "\n\nReward:" + quest.points;
      Music.PlayMusic(quest.descriptionMusic);
    }
  }

  /// <summary>
  /// With a slide, the image is shown and the description moves down below it. With a null slide,
  /// the image is hidden and the description moves up to use the freed space.
  /// </summary>
  void setSlide(Texture tex) {
     if(tex) {
      texture.material.mainTexture = tex;
      description.transform.localPosition = new Vector3(-250, bottom, 0);
      texture.gameObject.active = true;
    } else {
      texture.gameObject.active = false;
      description.transform.localPosition = new Vector3(-250, top, 0);     
    }
  }

  protected void Destroy() {
    Quest quest = Controller.sharedController.quest;
    Google.analytics.logEventAction("Destroy Quest " + quest.title);
    quest.DestroyQuest();
    Exit();
  }

  protected void Reset() {
    Quest quest = Controller.sharedController.quest;
    Google.analytics.logEventAction("Reset Quest " + quest.title);
    quest.Reset();
    Exit();
  }

  protected void Accept() {
    Quest quest = Controller.sharedController.quest;
    Google.analytics.logEventAction("Accept Quest " + quest.title);
    quest.Accept();
    Exit();
  }

  protected void Exit() {
    // GuiSail.Activate clears controller.port, so this returns to sailing unless the port field
    // has been set again.
    if(Controller.sharedController.port) GuiPanels.ShowPanel(port);
    else GuiPanels.ShowPanel(sail);
  }
}
