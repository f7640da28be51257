/*
 * Sets up the title screen: spawns the menu buttons and title at their prefab positions, fades in,
 * zeroes the stored high score and opens the web ad panel. The Start coroutine waits for the
 * version request, logs the server's version beside AppInfo.version, then shows the banner ad
 * whether or not the request failed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class GameControllerTop : GameControllerBase
{
	public	GameObject	_title;
	public	GameObject	_fade;
	public	GameObject	_guiButtonStart;
	public	GameObject	_guiButtonRanking;
	public	GameObject	_guiButtonRule;
	public	GameObject	_ad;
	public 	GUISkin		_skin;
	private	WebViewObject	_webview;
	private	GameObject	_objButtonStart;

	private string _adMyAppUrl = "http://apps.example/ad/my_app_en"; 

	void Awake()
	{
		_objButtonStart = Instantiate(_guiButtonStart, _guiButtonStart.transform.position, Quaternion.identity) as GameObject;
		Instantiate(_guiButtonRanking, _guiButtonRanking.transform.position, Quaternion.identity);
		Instantiate(_guiButtonRule, _guiButtonRule.transform.position, Quaternion.identity);
		Instantiate(_title, _title.transform.position, Quaternion.identity);
		Singleton<Fade>.instance.FadeIn(0.75f, null);
		PlayerPrefs.SetInt("HiScore", 0);
		_webview = Webview.Create(_adMyAppUrl, cameraManager.scale);
		GUISkinBase.skin = _skin;
		GUIButtonBase.isActive = true;
	}

	private IEnumerator Start() {
		WWW vercheck = new WWW("http://apps.example/app/check_version");
		yield return vercheck;
		
		if (vercheck.error == null) {
			Dictionary<string, object> json = Json.Deserialize(vercheck.text) as Dictionary<string, object>;
			string ver = json != null && json.ContainsKey("version") ? json["version"] as string : null;
			Debug.Log ("ver:" + AppInfo.version);
			Debug.Log ("new ver:" + ver);
		}

		AdvertisementHandler.ShowAds ();

	}

	void OnApplicationPause()
	{
		if(_webview) {
			_webview.SetVisibility(false);
		}
	}
	
	IEnumerator OnApplicationFocus()
	{
		yield return new WaitForSeconds(1.0f);
		// After a one-second wait, the web panel is shown again only while the start button is
		// still active; OnApplicationPause had hidden it.
		if(_objButtonStart.active) {
			_webview.SetVisibility(true);
		}
	}
}
