/*
 * Difficulty button: when clicked while enabled and active, it logs and stores its value on the
 * shared game, then loads the Sail scene.
 */
using UnityEngine;

public class GuiDifficultItem : MonoBehaviour
{
    public int value;

    protected void Start()
    {
        useGUILayout = false;
    }

    protected void OnClick()
    {
        if (enabled && gameObject.active)
        {
            Google.analytics.logButtonEvent("difficult " + value);
            Game.sharedGame.difficult = value;
            Application.LoadLevel("Sail");
        }
    }
}
