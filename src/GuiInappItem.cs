/*
 * Store entry that, when clicked while active and enabled, asks the GuiInapp found above it by
 * GameObjectHelper to purchase its productID.
 */
using UnityEngine;

public class GuiInappItem : MonoBehaviour
{
    public string productID;

    protected void Start()
    {
        useGUILayout = false;
    }

    protected void Buy()
    {
        if (gameObject.active && enabled)
        {
            GameObjectHelper.GetParentComponent<GuiInapp>(this).Purchase(productID);
        }
    }
}
