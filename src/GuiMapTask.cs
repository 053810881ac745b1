/*
 * Quest panel on the map: on activation it logs the view, hides the banner and fills title, avatar
 * and description from the controller's current quest, or blanks them when there is none.
 */
using System.Globalization;
using UnityEngine;

public class GuiMapTask : MonoBehaviour
{
    public Renderer avatar;
    public UILabel title;
    public UILabel description;

    // Use this for initialization
    protected void Start()
    {
        useGUILayout = false;
    }

    protected void Activate()
    {
        Google.analytics.logPageView("Map/Quest");

       AdMobAdapter.hideBanner(true);
        var quest = Controller.sharedController.quest;
        if (quest)
        {
            title.text = quest.title;
            // The avatar renderer is shown only when the quest has an actor texture to put on its
            // material.
            if (quest.actor)
            {
                avatar.material.mainTexture = quest.actor;
                avatar.enabled = true;
            }
            else
            {
                avatar.enabled = false;
            }
            // Description, task and reward points are separated by blank lines and formatted with
            // the current culture.
            description.text = string.Format(
                CultureInfo.CurrentCulture,
                "{0}\n\nTask:{1}\n\nReward:{2}", quest.description,
                quest.task, quest.points);
        }
        else
        {
            title.text = string.Empty;
            description.text = string.Empty;
            avatar.enabled = false;
        }
    }
}
