/*
 * Shows the ranking screen. On start it fetches the player's rankings, then draws three tabbed
 * lists in a scroll view that follows touch drags and coasts after release. The server reply is
 * kept in _rankingJson. setRankingText turns one of its lists into two aligned text columns, sets
 * the active tab and finds the player's row, so switching tabs sends no new request. The close
 * button only clears _isActive; the next Update restores the web view, ads and Gui1 objects and
 * destroys the screen.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

public class GUIRanking : GUISkinBase {
	private const string KEY_RANKING_DATA_HI = "hs";
	private const string KEY_RANKING_DATA_WEEKLY = "ws";
	private const string KEY_RANKING_DATA_AROUND = "ar";
	
	private const string TAB_NAME_HISCORE = "ハイスコア";
	private const string TAB_NAME_WEEKLY = "週間";
	private const string TAB_NAME_RANKING = "ランキング";
	
	public GameObject _prefabIndicator;
	private GameObject _indicator;
	
	public Texture _texBg;
	public Texture _texButtonClose;
	
	private int _buttonCloseSize = 110;

	public Texture _texTabOn;
	public Texture _texTabOff;
	public Texture _texMine;
	
	private string _rankText = string.Empty;
	private string _scoreText = string.Empty;
	
	private Vector2 _scrollViewVec = Vector2.zero;
	private Vector2 _touchPos = new Vector2();
	private Vector2 _touchVec = new Vector2();
	private int _fontSize = 56;
	private Rect _rectName = new Rect(70,210,235,45);
	private Rect _rectHiscore = new Rect(70,315,235,45);
	private Rect _scrollView = new Rect(325, 135, 875, 542);
	private Rect _scrollViewInner = new Rect(0, 0, 620, 0);
	private Rect _rectRanking = new Rect(100, 0, 400, 0);
	private Rect _rectScore = new Rect(500, 0, 330, 0);
	private Rect _rectTabLeft = new Rect(465, 53, 265, 82);
	private Rect _rectTabCenter = new Rect(700, 53, 265, 82);
	private Rect _rectTabRight = new Rect(925, 53, 265, 82);
	
	private Dictionary<string, object> _rankingJson;
	
	private int _rankingNum;
	private int _myRank;
	
	private bool _isActive = true;
	private bool _isScroll;
	
	public enum STATE{
		HISCORE,
		WEEKLY,
		RANKING
	}
	public STATE _state;
	
	private void Start(){
		StartCoroutine(SendRankingDataRequest());
	}
	
	private void Update(){
		
		if ( Input.touchCount > 0 ) {
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Began) {
				// Converts the scroll view from virtual GUI coordinates to device pixels with the
				// camera scale and offset. The touch y is flipped because touch coordinates start
				// at the bottom, while GUI rectangles start at the top.
				Rect scrollRect = new Rect (_scrollView.x * cameraManager.scale.x + cameraManager.offset.x, _scrollView.y * cameraManager.scale.y + cameraManager.offset.y, _scrollView.width * cameraManager.scale.x, _scrollView.height * cameraManager.scale.y);
				Vector2 pos = touch.position;
				pos.y = Screen.height - pos.y;
				if ( OnRect (scrollRect, pos)) {
					_isScroll = true;
					_touchPos = touch.position;
				}
			}
		} else {
			_isScroll = false;
			
			// After release, the last drag delta keeps scrolling and decays: by 0.9 per frame at
			// 20 or more, and by 0.5 below that. So 40 runs 36, 32.4, 29.2, 26.2, 23.6, 21.3,
			// 19.1, then 9.6, 4.8 and on toward zero.
			if(Mathf.Abs(_touchVec.y) < 20 ){
				_touchVec.y *= 0.5f;
			} else {
				_touchVec.y *= 0.9f;
			}
			
			_scrollViewVec.y += _touchVec.y;
		}
		
		if (_isScroll) {
			Touch touch = Input.GetTouch(0);
			
			// The delta is measured from the previous frame's touch, so the list moves with the
			// finger, and the last delta becomes the coasting speed.
			_touchVec = touch.position - _touchPos;
			_scrollViewVec.y += _touchVec.y;
			
			_touchPos = touch.position;
		}
		
		if(!_isActive){
			if(_indicator){
				Destroy(_indicator);
			}
			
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
	
	protected override void OnGUI(){
		
		base.OnGUI();
		
		GUI.DrawTexture(new Rect(0,0, screenSize.x, screenSize.y), _texBg);
		
		GUI.Label(_rectName, PlayerPrefs.GetString("name"));
		// Stored scores are in hundredths, so 12345 shows as 123.45m.
		GUI.Label(_rectHiscore, (PlayerPrefs.GetInt("score") * 0.01f).ToString("N2") + "m");
		
		// Content height is one 56-pixel row per entry. So 12 entries give 672, which is taller
		// than the 542-high view and leaves 130 to scroll.
		_scrollViewInner.height = _fontSize * _rankingNum;
		_scrollViewVec = GUI.BeginScrollView(_scrollView, _scrollViewVec, _scrollViewInner, false, false);
		
		_rectRanking.height = _fontSize * _rankingNum;
		_rectScore.height = _rectRanking.height;
		
		GUI.Label(_rectRanking, _rankText, "scoreName");
		GUI.Label(_rectScore, _scoreText, "scoreText");
		
		if(_myRank > 0){
			// _myRank is the 1-based row in the list, not the rank value, so row 3 puts the marker
			// at y = 2 * 56 + 7 = 119 inside the scroll content.
			GUI.DrawTexture(new Rect(20, (_myRank-1) * _fontSize + 7, 75, 36), _texMine);
		}
		
		GUI.EndScrollView();
		
		DrawTabRanking();

		if (GUI.Button (new Rect(screenSize.x-_buttonCloseSize, 0, _buttonCloseSize, _buttonCloseSize), _texButtonClose)) {

			if(_isActive){
				_isActive = false;
			}
		}
	}
	
	private IEnumerator SendRankingDataRequest(){
		
		string id = PlayerPrefs.GetString("id");
		// Without a stored id, no request is sent and the lists stay empty.
		if(id == string.Empty){
			yield break;
		}
		
		_indicator = Instantiate(
				_prefabIndicator,
				Vector3.zero,
				Quaternion.identity) as GameObject;
		
		WWWForm form = new WWWForm ();
		form.AddField ("user_id", id);
		
		WWW getRanking = new WWW ("http://ranking.example/ranking/read", form);
		
		yield return getRanking;
		
		Destroy(_indicator);
		
		if (getRanking.error == null)
		{
			_rankingJson = Json.Deserialize (getRanking.text) as Dictionary<string, object>;
			
			// The hi-score list is shown first once the reply arrives.
			setRankingText(KEY_RANKING_DATA_HI, ref _rankText, ref _scoreText);
		}
		else
		{
			DialogManager dialog = new DialogManager ();
			dialog.ShowSubmitDialog ("Can not connect server", null);
			Debug.Log ("サーバと接続できませんでした" + getRanking.error);
		}
	}
	
	private void setRankingText(string rankingDataKey, ref string rankText, ref string scoreText){
		
		// The counters and the tab state are reset even when no reply has been stored; in that
		// case the two text fields are left as they were.
		_rankingNum = 0;
		
		switch(rankingDataKey){
		case KEY_RANKING_DATA_HI:
			_state = STATE.HISCORE;
			break;
		case KEY_RANKING_DATA_WEEKLY:
			_state = STATE.WEEKLY;
			break;
		case KEY_RANKING_DATA_AROUND:
			_state = STATE.RANKING;
			break;
		}
		
		_myRank = 0;
		
		if(_rankingJson == null){
			return;
		}
		IList ranking = _rankingJson[rankingDataKey] as IList;
			
		rankText = string.Empty;
		scoreText = string.Empty;
		foreach(IDictionary slot in ranking){
			
			_rankingNum++;
			
			string name = (string)slot["name"];
			string rank = slot["rank"].ToString();
			
			int rankInt = int.Parse(slot["rank"].ToString());
			string rankOffset = "位";
			// Pads after the rank so that names start in one column: rank 5 gets six spaces, 42
			// gets four, 512 gets two, and 1000 or more gets none.
			if(rankInt < 10){
				rankOffset += "      ";
			} else if (rankInt < 100){
				rankOffset += "    ";
			} else if (rankInt < 1000){
				rankOffset += "  ";
			} 
			
			rankText += " "+ rank + rankOffset + name + "\r\n";
			
			// Scores arrive in hundredths and are right-aligned to ten characters, so 12345
			// becomes "    123.45m".
			float score = float.Parse(slot["score"].ToString()) * 0.01f;
			string scoreStr = score.ToString("N2");
			scoreText += scoreStr.PadLeft(10) + "m" + "\r\n";
			
			//プレイヤー自身のランキングを探す
			string id = (string)slot["id"];
			// If the player's id appears in more than one row, the last matching row wins.
			if(PlayerPrefs.GetString("id") == id){
				_myRank = _rankingNum;
			}
			
		}
	}
	
	private void DrawTabRanking(){
		
		// Each state draws its own tab with the tabOn style and ignores clicks on it. The two
		// other tabs rebuild the text from the stored reply and play the touch sound.
		switch(_state){
		case STATE.HISCORE:
			if(GUI.Button(_rectTabRight, "Ranking", "tabOff")){
				setRankingText(KEY_RANKING_DATA_AROUND, ref _rankText, ref _scoreText);
				
				if(_seTouch) {
					AudioSource.PlayClipAtPoint(_seTouch, transform.position);
				}
			}
			
			if(GUI.Button(_rectTabCenter, "Weekly", "tabOff")){
				setRankingText(KEY_RANKING_DATA_WEEKLY, ref _rankText, ref _scoreText);
				
				if(_seTouch) {
					AudioSource.PlayClipAtPoint(_seTouch, transform.position);
				}
			}
			
			GUI.Button(_rectTabLeft, "HiScore", "tabOn");
			break;
		case STATE.WEEKLY:
			if(GUI.Button(_rectTabRight, "Ranking", "tabOff")){
				setRankingText(KEY_RANKING_DATA_AROUND, ref _rankText, ref _scoreText);
				
				if(_seTouch) {
					AudioSource.PlayClipAtPoint(_seTouch, transform.position);
				}
			}
			
			if(GUI.Button(_rectTabLeft, "HiScore", "tabOff")){
				setRankingText(KEY_RANKING_DATA_HI, ref _rankText, ref _scoreText);
				
				if(_seTouch) {
					AudioSource.PlayClipAtPoint(_seTouch, transform.position);
				}
			}
			
			GUI.Button(_rectTabCenter, "Weekly", "tabOn");
			break;
		case STATE.RANKING:
			
			if(GUI.Button(_rectTabLeft, "HiScore", "tabOff")){
				setRankingText(KEY_RANKING_DATA_HI, ref _rankText, ref _scoreText);
				
				if(_seTouch) {
					AudioSource.PlayClipAtPoint(_seTouch, transform.position);
				}
			}
			
			if(GUI.Button(_rectTabCenter, "Weekly", "tabOff")){
				setRankingText(KEY_RANKING_DATA_WEEKLY, ref _rankText, ref _scoreText);
				
				if(_seTouch) {
					AudioSource.PlayClipAtPoint(_seTouch, transform.position);
				}
			}
			
			GUI.Button(_rectTabRight, "Ranking", "tabOn");
			break;
		}
	}
}
