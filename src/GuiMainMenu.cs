/*
 * Main menu screen. Activate hides the AdMob banner, logs the page view and starts a coroutine.
 * Once a second, that coroutine sets the leaderboard and achievement buttons active to match
 * GameCenter authentication. The two button handlers check authentication again before opening the
 * GameCenter views, and Escape quits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiMainMenu:MonoBehaviour{
	
	public UIButton leaderboard;
	public UIButton achivements;
	
	
	protected void Start(){
		useGUILayout=false;
	}
	
	
	protected void Activate(){
		
		StartCoroutine(checkGameCenter());
		
		AdMobAdapter.hideBanner(true);
		print ("inside mainMenu");
		Google.analytics.logPageView("MainMenu");
		

	}
	
	
	private IEnumerator checkGameCenter(){
	
		// The loop never ends on its own, and each call to Activate starts another such loop.
		while(true){
		
		leaderboard.gameObject.SetActiveRecursively(GameCenterBinding.isPlayerAuthenticated());
		
		achivements.gameObject.SetActiveRecursively(GameCenterBinding.isPlayerAuthenticated());
		
		yield return new WaitForSeconds(1);
		}
		
	}
	
	
	protected void ShowLeaderboard(){
		
		if(GameCenterBinding.isPlayerAuthenticated()){
			Google.analytics.logButtonEvent("Button leaderBoard pressed");
			GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.Week);
		}
			
	}
	
	protected void ShowAchivements(){
		
		if(GameCenterBinding.isPlayerAuthenticated()){
			Google.analytics.logButtonEvent("Button achivements pressed");
			GameCenterBinding.showAchievements();
		}		
		
	}
	
	
	
	protected void Update(){//called every frame
		if (Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
	}
	
	
}
