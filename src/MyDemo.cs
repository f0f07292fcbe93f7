/*
 * Test screen that initialises Chartboost, AdColony and Heyzap at start, then draws four buttons
 * 60 pixels apart. Each button logs its name and shows an ad from one network, except Tapdaq,
 * which only logs.
 */
using UnityEngine;

public class MyDemo : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	 {
		ChartboostSDK.CBExternal.init();
		
		AdColony.Configure("version:1.0,store:google", "YOUR_ADCOLONY_APP_ID", "YOUR_ADCOLONY_ZONE_ID_1", "YOUR_ADCOLONY_ZONE_ID_2");
		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
	
	 }
	
	void OnGUI()
	{
        if (GUI.Button(new Rect(10,10,100,50),"Chartboost"))
		{
			Debug.Log ("Chartboost");
			// Chartboost is initialised again on every press, just before showing.
			ChartboostSDK.CBExternal.init();
			ChartboostSDK.Chartboost.showInterstitial( ChartboostSDK.CBLocation.Default );
		}
		if (GUI.Button(new Rect(10,70,100,50),"Heyzap"))
        {
			Debug.Log ("Heyzap");
			HZInterstitialAd.show("default");
        }
		if (GUI.Button(new Rect(10,130,100,50),"Adcolony"))
        {
			Debug.Log ("Adcolony");
			AdColony.ShowVideoAd();
        }
		if (GUI.Button(new Rect(10,190,100,50),"Tapdaq"))
        {
			Debug.Log ("Tapdaq");
        }
		
	}
}
