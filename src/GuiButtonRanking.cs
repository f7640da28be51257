/*
 * Button that opens the ranking screen, going through user creation first when PlayerPrefs has no
 * stored id or name. CallbackDown spawns either the create-user object or the ranking object, then
 * hides "Gui1"-tagged objects, ads and the web view. After a create-user object has been spawned,
 * Update polls PlayerPrefs each frame and spawns the ranking object as soon as both values are
 * present.
 */
using UnityEngine;

public class GuiButtonRanking : GUIButtonBase {
	public	GameObject		_guiCreateUserObj;
	public	GameObject		_guiRankingObj;
	private	GameObject		_guiCreateUser;
	private	bool			_isCreateUser;
	// Use this for initialization
	protected	override	void	Start () {
		base.Start();
	}
	
	// Update is called once per frame
	protected	override	void	Update () {
		base.Update();
		// Polling happens only after CallbackDown has opened the create-user object.
		if ( _isCreateUser ) {
			string	id = PlayerPrefs.GetString( "id" );
			string	name = PlayerPrefs.GetString( "name" );
			if (		id != string.Empty
					&&	name != string.Empty ) {
				Instantiate( _guiRankingObj, Vector3.zero, Quaternion.identity );
				_isCreateUser = false;
				GameControllerBase.ChangeInactiveTagObjects( "Gui1", false );
			}
		}
	}
	//================================================
	// オーバーライド.
	protected	override	void	CallbackDown() {
		if ( isActive == false ) {
			return;
		}
		base.CallbackDown();
		
		string	id = PlayerPrefs.GetString( "id" );
		string	name = PlayerPrefs.GetString( "name" );
		// idがなければユーザー登録.
		if (	id == string.Empty
			||	name == string.Empty ) {
			// While a create-user object still exists, another tap does nothing, so dialogs don't
			// stack.
			if ( _guiCreateUser ) {
				return;
			}
			_guiCreateUser = Instantiate( _guiCreateUserObj, Vector3.zero, Quaternion.identity ) as GameObject;
			_isCreateUser = true;
		} else {
			Instantiate( _guiRankingObj, Vector3.zero, Quaternion.identity );
		}
		// Runs in both branches, so the "Gui1" objects are hidden whichever screen opens.
		GameControllerBase.ChangeInactiveTagObjects( "Gui1", false );
		AdvertisementHandler.HideAds();

		// 広告非表示.
		GameObject	webViewObj = GameObject.Find("WebViewObject");
		// When the scene has no object named WebViewObject, this step is skipped.
		if(webViewObj){
		WebViewObject	webView=webViewObj.GetComponent<WebViewObject>();
		webView.SetVisibility(false);
		}
	}
}
