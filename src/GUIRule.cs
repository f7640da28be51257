/*
 * Shows the rules image as a popup over a background, drawn in virtual screen coordinates through
 * a GUI matrix built from the camera offset and scale. Its close button only clears _isActive. On
 * the next Update the popup shows the web view and ads again, re-enables the Gui1 objects and
 * destroys itself, which undoes what the rule button hid.
 */
using UnityEngine;

public class GUIRule : MonoBehaviour {
	public Texture2D _texRule;
	public Texture2D _texButton;
	public Texture2D _texBg;
	
	private int _rulePosX;
	private int _rulePosY;
	
	private int _ruleWidth = 669;
	private int _ruleHeight = 518;
	private int _buttonWidth = 110;
	private int _buttonHeight = 110;
	
	private Vector2 _screenSize = new Vector2(GameControllerBase.screenWidth, GameControllerBase.screenHeight);
	
	private GUIStyle _buttonStyle = new GUIStyle();
	
	private bool _isActive = true;

	// Use this for initialization
	void Awake () {
		
		_rulePosX = (int)(_screenSize.x-_ruleWidth)/2;
		_rulePosY = (int)(_screenSize.y-_ruleHeight)/2;
		
		// A style with no background makes the button draw only its texture.
		_buttonStyle.normal.background = null;
	}
	
	void Start () {	}
	
	// Update is called once per frame
	void Update () {
		if(!_isActive){
			
			GameObject webViewObj = GameObject.Find("WebViewObject");
			if (webViewObj) {
				WebViewObject webView = webViewObj.GetComponent<WebViewObject> ();
				webView.SetVisibility (true);
			}
			
			AdvertisementHandler.ShowAds();
			
			GameControllerBase.ChangeInactiveTagObjects("Gui1", true);
			Destroy(gameObject);
		}
	}
	
	private void OnGUI(){
		
		// Maps virtual coordinates to the device: a point at (100, 50) with scale (2, 2) and
		// offset (0, 40) lands at (200, 140).
		GUI.matrix = Matrix4x4.TRS (new Vector3 (cameraManager.offset.x, cameraManager.offset.y, 0), Quaternion.identity, new Vector3 (cameraManager.scale.x, cameraManager.scale.y, 1));
		
		GUI.DrawTexture(new Rect(0,0, _screenSize.x, _screenSize.y), _texBg);
		GUI.DrawTexture(new Rect(_rulePosX, _rulePosY, _ruleWidth, _ruleHeight), _texRule);
		if (
			GUI.Button(
				new Rect(
					_rulePosX - _buttonWidth / 1.5f + _ruleWidth,
					_rulePosY - _buttonHeight / 2.5f,
					_buttonWidth,
					_buttonHeight
					),
				_texButton,
				_buttonStyle
				)
			){
			
			if(_isActive){
				_isActive = false;
			}
		}
	}
}
