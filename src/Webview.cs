/*
 * Static factory that builds a web view, maps page click messages to external links and loads the
 * given url. It docks the view at the top-right corner, sized from a 200 by 455 design box
 * multiplied by the caller's scale. The caller keeps the returned object.
 */
using UnityEngine;

/// <summary>
/// 開くURLつきHTMLをWebViewで開く.
/// </summary>
public class Webview : MonoBehaviour {
	public	string				_url;
	static	readonly	int		_width = 200;
	static	readonly	int		_height = 455;
	static	readonly	int		_top = 0;

	//================================
	/// <summary>
	/// 広告表示.
	/// </summary>
	static public	WebViewObject	Create( string url, Vector2 scale ) {
		GameObject	obj = new GameObject("WebViewObject");
		WebViewObject	webViewObject = (obj).AddComponent<WebViewObject> ();
		// Any exception from Init is swallowed, so loading, placement and showing still go ahead.
		try {
			webViewObject.Init (
				cb : (string msg) => {
					switch(msg){
					case "click_mi":
						Application.OpenURL("market://details?id=com.example.app.mi");
						break;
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
		webViewObject.LoadURL(url);
		// Leaves a strip as wide as the scaled box at the right: with Screen.width 1080 and
		// scale.x 2, left = 1080 - 400 = 680.
		int	left = (int)(Screen.width - _width * scale.x);
		// A negative right margin pushes the view 10 pixels past the right screen edge.
		int	right = -10;
		int	top = _top;
		// The bottom margin leaves the scaled box's height from the top: with Screen.height 1920
		// and scale.y 2, bottom = 1920 - 910 = 1010.
		int	bottom = (int)(Screen.height - _height * scale.y);
		webViewObject.SetMargins( left, top, right, bottom );
		webViewObject.SetVisibility (true);
		return	webViewObject;
	}
}
