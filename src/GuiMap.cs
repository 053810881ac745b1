/*
 * Map screen. Activate logs the view, hides the banner and places the ship and quest markers by
 * scaling their world x/z positions into map-local coordinates. The quest marker is hidden when
 * the controller has no quest. Escape asks a yes/no question and loads level 0 on yes.
 */
using UnityEngine;
using System;

public class GuiMap: MonoBehaviour{
	
	public UISlicedSprite map;
	public UISlicedSprite ship;
	public UISlicedSprite quest;
	
	
	static Action<bool> gi;
	
	/// <summary>
	/// The fraction of the map sprite's scale used as the marker range on each axis.
	/// </summary>
	public Vector2 mapK=new Vector2(0.9f, 0.9f);
	
	
	
	
	
	
	
	
	
	protected void Start(){
		useGUILayout=false;
	}
	
	
	protected void Activate(){
		
		Google.analytics.logPageView("Map");
		AdMobAdapter.hideBanner(true);
		updateShipPosition();
		
	}
	
	
	private void updateShipPosition(){
		
		Controller controller=Controller.sharedController;
		
		// Without a shared controller, the markers keep their previous positions.
		if(controller!=null){
			
			Ship ship=controller.ship;
			
			if(ship!=null){
				this.ship.transform.localPosition=calculateMapPos(ship.transform.position);
			
			}
			
			if(controller.quest){
				this.quest.transform.localPosition=calculateMapPos(controller.quest.transform.position);
			
				this.quest.gameObject.active=true;
			}else{
				this.quest.gameObject.active=false;
			}
			
		}
		
		
	}
		
	
	/// <summary>
	/// For example, a world width of 200, a map scale x of 400 and a mapK.x of 0.9 give a range of
	/// 360, so world x 50 becomes 0.25*360 = 90. World z becomes map y, and the returned z is
	/// always -0.5.
	/// </summary>
	private Vector3 calculateMapPos(Vector3 pos){
		//1 calculate percents
		Vector2 worldSize=new Vector2(World.bounds.width, World.bounds.height);
		Vector2 shipPos=new Vector2(pos.x, pos.z);
		
		Vector2 mapSize=new Vector2(map.transform.localScale.x*mapK.x,  map.transform.localScale.y*mapK.y);
		
		Vector2 shipPercent=new Vector2(shipPos.x/worldSize.x, shipPos.y/worldSize.y);
		
		//2 upscale to map size
		
		shipPercent=Vector2.Scale(shipPercent,mapSize);
		
		
		return new Vector3(shipPercent.x,shipPercent.y, -0.5f);
		
	}
	
	
	
	protected void ExitGame(){
		Google.analytics.logPageView("Exit Game");
		GuiRoot.instance.Question("Exit", "Do you want to quit the game?", delegate(bool res) {
			if(res){
				Google.analytics.logButtonEvent("Quit yes button");
				Application.LoadLevel(0);
			}else{
				Google.analytics.logButtonEvent("Quit no button");
			}
		});
	}
	
	protected void Update(){//called every frame
		if (Input.GetKeyDown(KeyCode.Escape)){
			ExitGame();
		}
	}
	
	
}
