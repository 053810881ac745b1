/*
 * Awake turns off GUI layout; Activate passes panel to GuiPanels.ShowPanel.
 */
using UnityEngine;

public class GuiCatch: MonoBehaviour{
	
	public GameObject panel;
	
	
	protected void Awake(){//activated only during start
		useGUILayout=false;
	}
	
	
	protected void Activate(){
		
		GuiPanels.ShowPanel(panel);
		
	}
}
