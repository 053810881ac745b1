/*
 * One row of the skills list. It shows the skill's name and the shared controller's level for it,
 * shows the up button only while skill points remain, and forwards presses to the parent
 * GuiSkills.
 */
using UnityEngine;

public class GuiSkillItem : MonoBehaviour {
  public Skills skill;
  public UILabel title;
  public UILabel level;
  public UILabel description;  
  public UIButton up;
  GuiSkills skills;
  
  protected void Start () {
    useGUILayout = false;
    gameObject.name = skill.ToString();
    // The parent GuiSkills is looked up once at start; Up uses it.
    skills = GameObjectHelper.GetParentComponent<GuiSkills>(this);
    UpdateItem();
  }


  public void UpdateItem() {
    int skillLevel = 0;
    
    // Without a controller, the level shows 0 and the up button's visibility is left unchanged.
    if(Controller.sharedController) {
      skillLevel = Controller.sharedController.GetSkill(skill);
      up.gameObject.SetActiveRecursively (Controller.sharedController.skillPoints > 0);
    }
    
    level.text = skillLevel.ToString();
    title.text = skill.ToString();
  }

  public void Up() {
    skills.Up(skill);
  }
}
