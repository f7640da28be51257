/*
 * Opens the rules prefab only while the shared isActive flag is still set, and clears that flag.
 * It also hides the Gui1 objects, the ads and the web view, which GUIRule later restores.
 */
using UnityEngine;

public class GUIButtonRule : GUIButtonBase {
	public GameObject _rule;
	
	protected override void CallbackDown()
	{
		if(!isActive){return;}
		base.CallbackDown();
		
		GameControllerBase.ChangeInactiveTagObjects("Gui1", false);
		
		Instantiate(_rule, Vector3.zero, Quaternion.identity);
		
		AdvertisementHandler.HideAds();
		GameObject webViewObj = GameObject.Find("WebViewObject");
		if (webViewObj) {
			WebViewObject webView = webViewObj.GetComponent<WebViewObject> ();
			webView.SetVisibility (false);
		}
	}
}
