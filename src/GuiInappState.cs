/*
 * Shows the status of a purchase started elsewhere. Each frame, Update maps AndroidInApp's
 * progress and success flags onto the label text and logs a page view. Back shows the back panel.
 */
using UnityEngine;

public class GuiInappState:MonoBehaviour{

	public GameObject back;
	
	public UILabel state;

	protected void Start(){
		useGUILayout=false;
	}
	
	protected void Update(){
	
		if(AndroidInApp.inAppProgress){
			state.text="Please wait ....";
			Google.analytics.logPageView("Waiting IAP");
			
		}else if(AndroidInApp.isSuccess){
		
			state.text="Thank you for your purchase!";	
			Google.analytics.logPageView("success IAP");	
		}else{
		
			state.text="Your purchase failed";	
			Google.analytics.logPageView("fail IAP");
		}
	
	}
	
	
	protected void Back(){
		Google.analytics.logButtonEvent("Back from IAP");
		GuiPanels.ShowPanel(back);
	}
	
	
}
