/*
 * Drives an in-app purchase screen. Activate shows the list of store items, and Purchase starts a
 * purchase through AndroidInApp, then swaps the items panel for the message panel. Every frame,
 * Update rewrites the state label from AndroidInApp's progress and success flags. Back shows the
 * back panel.
 */
using UnityEngine;

public class GuiInapp:MonoBehaviour{

	public GameObject itemsPanel;
	public GameObject messagePanel;
	
	public UILabel state;
	public GameObject back;

	protected void Start(){
		useGUILayout=false;
	}
	
	protected void Activate(){
		
		Google.analytics.logPageView("IAP");
		itemsPanel.SetActiveRecursively(true);
		foreach(GuiInappItem item in itemsPanel.GetComponentsInChildren<GuiInappItem>()){
			
			// The get_3m_coins_1 item stays hidden until Game.sharedGame.AnyItemPurchase is true,
			// and every other item is shown.
			if(item.productID=="get_3m_coins_1" && !Game.sharedGame.AnyItemPurchase){
				item.gameObject.SetActiveRecursively(false);
			}else{
				item.gameObject.SetActiveRecursively(true);
			}
			
		}
		
		messagePanel.SetActiveRecursively(false);
	}
	
	
	public void Purchase(string  productID){
		Google.analytics.logButtonEvent("Press purchase on "+productID);
		AndroidInApp.Purchase(productID);
		itemsPanel.SetActiveRecursively(false);
		messagePanel.SetActiveRecursively(true);
	}
	
	
	protected void Update(){
	
		// Progress is checked before success, and when neither flag is set the label reads as a
		// failure. A page view is logged on every frame.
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
