/*
 * Keeps an Android AdMob banner refreshed every 120 seconds from a Unity component and polls every
 * 5 seconds until the shared game reports a purchase, then removes the banner and this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdMobAdapter : MonoBehaviour
{
	public static GameObject instance;
	public static bool autorotateAds = true;
	public static bool isLandscape = true;

	public static string publisherId = "YOUR_ADMOB_PUBLISHER_ID";

	protected void Start()
	{
		StartCoroutine(refresh());
		StartCoroutine(checkBilling());
	}
	
	
	IEnumerator refresh ()
	{
		while (true) {
			AdMobAndroid.refreshAd ();
			yield return new WaitForSeconds (120);
		}
	}
	
	IEnumerator checkBilling ()
	{
		while (true) {
			if (Game.sharedGame.PurchasedCheck) {
				AdMobAndroid.destroyBanner ();
				// Destroying the object also ends both coroutines, so polling and refreshing stop.
				Destroy (gameObject);
				print ("remove ads");
			}
			
			yield return new WaitForSeconds (5);
		}
		
		
		
	}
	
	public static void hideBanner (bool hide)
	{
		AdMobAndroid.hideBanner (hide);
	}
}
