/*
 * Options screen. Activate and each checkbox handler call updateControls, which copies
 * Music.Enabled, Sfx.Enabled and Game.UseWheel into the checkboxes and hides the remove-ads button
 * once Game.sharedGame.PurchasedCheck is true. Each handler writes the new value, logs it, then
 * refreshes. RemoveAds and RestorePurchases start store calls through AndroidInApp and show the
 * purchase state screen through GuiRoot.
 */
using UnityEngine;

public class GuiOptions:MonoBehaviour{

	public UICheckbox music;
	public UICheckbox effects;
	public UICheckbox useWheel;
	
	public UIButton removeAds;
	
	protected void Start(){
		
		
	
	}
	
	protected void Activate(){
		updateControls();
	}
	
	
	
	private void updateControls(){
		
		music.isChecked=Music.Enabled;
		effects.isChecked=Sfx.Enabled;
		useWheel.isChecked=Game.UseWheel;
		
		removeAds.gameObject.SetActiveRecursively(!Game.sharedGame.PurchasedCheck);
	}
	
	
	protected void MusicChanged(bool isChecked){
		Google.analytics.logButtonEvent("Button Music pressed");
		Music.Enabled=isChecked;
		
		if(isChecked){
			Google.analytics.logEventAction("Music changed to on");
		}else{
			Google.analytics.logEventAction("Music changed to off");
		}
		
		// Re-reads the settings so the checkboxes show the stored values rather than only the
		// clicked state.
		updateControls();
	}
	
	protected void EffectsChanged(bool isChecked){
		Google.analytics.logButtonEvent("Button Effects pressed");
		Sfx.Enabled=isChecked;
		
		if(isChecked){
			Google.analytics.logEventAction("Effects changed to on");
		}else{
			Google.analytics.logEventAction("Effects changed to off");
		}
		
		updateControls();
	}
	
	
	protected void UseWheelChanged(bool isChecked){
		Google.analytics.logButtonEvent("Button UseWheel pressed");
		Game.UseWheel=isChecked;
		
		if(isChecked){
			Google.analytics.logEventAction("UseWheel changed to on");
		}else{
			Google.analytics.logEventAction("UseWheel changed to off");
		}
		
		updateControls();
	}
	
	protected void RemoveAds(){
		Google.analytics.logButtonEvent("Button RemoveAds pressed");
		GuiRoot.instance.Question("Remove Ads", "Do you want to remove ads from the game?", delegate(bool res) {
			if(res){
				Google.analytics.logButtonEvent("Button RemoveAds yes pressed");
				// This runs only on a yes answer. The purchase starts before the state screen is
				// shown, and this options object is passed to GuiRoot.
				AndroidInApp.Purchase(Game.iosID);
				GuiRoot.instance.ShowInappState(gameObject);
			}else{
				Google.analytics.logButtonEvent("Button RemoveAds no pressed");
			}
		});
	}
	

	protected void RestorePurchases(){
		Google.analytics.logButtonEvent("Button RestorePurchases pressed");
		// Unlike RemoveAds, there is no confirmation here, so the restore starts immediately.
		AndroidInApp.Restore();
		GuiRoot.instance.ShowInappState(gameObject);
	}
}
