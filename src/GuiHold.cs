/*
 * Hold panel that, when activated, sends UpdateItem to itself and its children so every row
 * redraws.
 */
using UnityEngine;

public class GuiHold : MonoBehaviour
{

	// Use this for initialization
	protected void Start ()
    {
        useGUILayout = false;
	}

    protected void Activate()
    {
        gameObject.BroadcastMessage("UpdateItem");
    }
}
