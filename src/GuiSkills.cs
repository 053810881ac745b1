/*
 * Skills panel. On activation, and after each level-up, it shows the remaining skill points and
 * refreshes every GuiSkillItem row beneath it.
 */
using UnityEngine;


public class GuiSkills : MonoBehaviour {
  public UILabel skillsPoints;

  protected void Start () {
    useGUILayout = false;
  }

  protected void Activate() {
    updateItems();
    AdMobAdapter.hideBanner(true);
    Google.analytics.logPageView("Map/Skills");
  }

  public void Up(Skills skill) {
    // After spending a point, every row is refreshed so all up buttons hide once the points run
    // out.
    if(Controller.sharedController) Controller.sharedController.IncSkill(skill);    
    updateItems();
  }

  void updateItems() {
    int points = 0;
    if(Controller.sharedController) {
      points = Controller.sharedController.skillPoints;
    }
   
    skillsPoints.text = string.Format("Skills: {0}", points);

    foreach(GuiSkillItem item in GetComponentsInChildren<GuiSkillItem>()) {
      item.UpdateItem();
    }
  }
}
