/*
 * On press, plays the player's surprise animation with a swapped material and removes the sleep
 * balloon. After 0.8 seconds it starts a 0.5 second fade that is handed this gameObject.
 * FadeOutComplete loads the main scene and hides the ads and the web view, but nothing in this
 * class calls it; it can only be reached by name.
 */
using UnityEngine;
using System.Collections;

public class GUIButtonStart : GUIButtonBase
{
	protected override void CallbackDown()
	{
		base.CallbackDown();
		
		GameObject player = GameObject.FindWithTag("Player");
		Animation anim = player.GetComponent<Animation>();
		anim.CrossFade("surprise");
		SkinnedMeshRenderer meshRenderer = player.GetComponentInChildren<SkinnedMeshRenderer>();
		meshRenderer.material = Resources.Load("Materials/marco_surprise") as Material;
		
		StartCoroutine(AnimationComplete());
		
		GameObject balloon = GameObject.Find("sleep_balloon");
		Destroy(balloon);
	}
	
	private IEnumerator AnimationComplete()
	{
		yield return new WaitForSeconds (0.8f);
		
		Singleton<Fade>.instance.FadeOut(0.5f, this.gameObject);
	}
	
	private void FadeOutComplete()
	{
		Application.LoadLevel("main");
		
		AdvertisementHandler.HideAds();
		GameObject webViewObj = GameObject.Find("WebViewObject");
		if (webViewObj) {
			WebViewObject webView = webViewObj.GetComponent<WebViewObject> ();
			webView.SetVisibility (false);
		}
	}
}
