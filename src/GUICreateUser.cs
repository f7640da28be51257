/*
 * Shows a modal window where the player types a name of up to seven characters and registers it
 * with the ranking server. Pressing OK runs a coroutine that checks the name is alphanumeric and
 * posts it. On success it stores the returned id and the name in PlayerPrefs, optionally asks the
 * game controller to save the ranking, and closes. While a request is in flight the indicator
 * object exists, and that blocks further OK presses. Closing, by the X button or by success,
 * destroys the window and re-enables the Gui1 objects.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using MiniJSON;
using System.Collections.Generic;

public class GUICreateUser : GUISkinBase {
	public Texture _texBg;
	public Texture _texWindow;
	public Texture _texButtonOk;
	public Texture _texButtonClose;
	private string _inputText = string.Empty;
	private int _maxString = 7;
	
	public int _groupWidtth = 400 + 2;
	public int _groupHeight = 200;
	private int _buttonWidth = 376;
	private int _buttonHeight = 83;
	private int _buttonCloseSize = 110;
	private int _textFieldWidth = 300;
	private int _textFieldHeight = 60;
	private int _windowWidth = 669;
	private int _windowHeight = 518;
	
	
	private int _buttonPosX;
	private int _buttonPosY;
	private int _textFieldPosX;
	private int _textFieldPosY;
	private int _windowPosX;
	private int _windowPosY;
	
	public GameObject _prefabIndicator;
	private GameObject _indicator;
	
	public GameObject _guiRankingObj;
	
	public bool isUpdateScore;
	
	protected override void Awake(){
		base.Awake();
		// Centres each element on the virtual screen. The text field sits 10 pixels above centre
		// and the OK button 170 below, which keeps both inside the 518-high window.
		_windowPosX = (int)(screenSize.x - _windowWidth)/2;
		_windowPosY = (int)(screenSize.y - _windowHeight)/2;
		
		_textFieldPosX = (int)(screenSize.x - _textFieldWidth)/2;
		_textFieldPosY = (int)(screenSize.y - _textFieldHeight)/2 - 10;
		
		_buttonPosX = (int)(screenSize.x - _buttonWidth)/2;
		_buttonPosY = (int)(screenSize.y-_buttonHeight)/2 + 170;
	}
	
	protected override void OnGUI(){
		
		base.OnGUI();
		
		GUI.DrawTexture(new Rect(0,0, screenSize.x, screenSize.y), _texBg);
		GUI.DrawTexture(new Rect(_windowPosX, _windowPosY, _windowWidth, _windowHeight), _texWindow);
		
		_inputText = GUI.TextField(new Rect(_textFieldPosX, _textFieldPosY, _textFieldWidth, _textFieldHeight), _inputText, _maxString);
		
		if (GUI.Button (new Rect(_buttonPosX, _buttonPosY, _buttonWidth, _buttonHeight), _texButtonOk) && !_indicator) {
			
			StartCoroutine(SendCreateUserRequest(_inputText));
		}
		
		// The close button straddles the window's top-right corner: 110/1.5 ≈ 73 of its 110 pixels
		// lie inside the right edge, and 110/2.5 = 44 pixels stick up above the top.
		if (GUI.Button (new Rect(_windowPosX+_windowWidth-_buttonCloseSize/1.5f, _windowPosY-_buttonCloseSize/2.5f, _buttonCloseSize, _buttonCloseSize), _texButtonClose)) {
			
			if(_indicator){
				Destroy(_indicator);
			}
			Destroy(gameObject);
			
			GameControllerBase.ChangeInactiveTagObjects("Gui1", true);
		}
	}
	
	private IEnumerator SendCreateUserRequest(string name){
	
		// The pattern needs one or more ASCII letters or digits. So "Bob7" passes, while an empty
		// field, spaces or non-ASCII letters show a dialog and clear the field.
		if(Regex.Match(_inputText, "^[a-zA-Z0-9]+$").Success){
		
			_indicator = Instantiate(
				_prefabIndicator,
				Vector3.zero,
				Quaternion.identity) as GameObject;
		
			WWWForm form = new WWWForm ();
			form.AddField ("name", _inputText);
		
			WWW getId = new WWW ("http://ranking.example/user/create", form);
		
			yield return getId;
		
			Destroy(_indicator);
		
			if (getId.error == null)
			{
				var resultJson = Json.Deserialize (getId.text) as Dictionary<string, object>;
				
				object errorStr;
            	// A reply with an error key shows that message and leaves the window open, so
            	// another name can be tried.
            	if( resultJson.TryGetValue("error", out errorStr) ){
					string error = errorStr as string;
					Debug.Log("error:"+error);
					DialogManager dialog = new DialogManager ();
					dialog.ShowSubmitDialog (error, null);
					yield break;
				}
				else {
					
					string id = resultJson["id"] as string;
					
					PlayerPrefs.SetString("id", id);
					PlayerPrefs.SetString("name", name);
					
					if(isUpdateScore){
						gameControllerMain gameControllerScript = GameObject.FindWithTag("GameController").GetComponent<gameControllerMain>();
						StartCoroutine(gameControllerScript.SaveRankingDataRequest());
					}
					
					Destroy(gameObject);
					
					GameControllerBase.ChangeInactiveTagObjects("Gui1", true);
				}
			}
			else
			{
				DialogManager dialog = new DialogManager ();
				dialog.ShowSubmitDialog ("Can not connect server", null);
				Debug.Log ("サーバと接続できませんでした" + getId.error);
			}
		} else {
			
			DialogManager dialog = new DialogManager ();
			dialog.ShowSubmitDialog ("Invalid characters entered", null);
			_inputText = string.Empty;
		}
	}
	
}
