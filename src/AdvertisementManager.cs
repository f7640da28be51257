/*
 * Creates a bottom-centred horizontal AdMob banner with fade-in and fade-out animations when the
 * scene starts, then enables ads; GameControllerTop shows the banner after its version check.
 */
using UnityEngine;

public class AdvertisementManager : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		AdvertisementHandler.Instantiate(
			"ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX",
			AdvertisementHandler.AdvSize.BANNER, 
			AdvertisementHandler.AdvOrientation.HORIZONTAL,
			AdvertisementHandler.Position.BOTTOM, 
			AdvertisementHandler.Position.CENTER_HORIZONTAL, 
			false,
			AdvertisementHandler.AnimationInType.FADE_IN, 
			AdvertisementHandler.AnimationOutType.FADE_OUT, 
			AdvertisementHandler.LevelOfDebug.LOW);
		AdvertisementHandler.EnableAds ();	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
