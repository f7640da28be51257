using UnityEngine;

/// <summary>
/// On start, creates a web view, loads Url into it and shows it with a 400-pixel bottom margin. Two
/// page messages are mapped to opening external links.
/// </summary>
public class SampleWebView : MonoBehaviour {
	public	string	Url;

	WebViewObject	webViewObject;

	void	Start () {
		webViewObject = (new GameObject ("WebViewObject")).AddComponent<WebViewObject> ();
		// Any exception from Init is swallowed, so loading and showing still go ahead.
		try {
			webViewObject.Init (
				cb : (string msg) => {
					switch(msg){
					case "click_bc":
						Application.OpenURL("market://details?id=com.example.app.bc");
						break;
					case "click_sr":
						Application.OpenURL("http://game.example/");
						break;
					}
				}
			);
		} catch {}
		webViewObject.LoadURL(Url);
		webViewObject.SetMargins( 0, 0, 0, 400 );
		webViewObject.SetVisibility (true);
	}
}
