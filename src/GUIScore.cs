/*
 * Draws the result window with the distance, a hi-score or normal badge, and Retry and Title
 * buttons. When _isUserCheck is set, either button first checks that a user id and name are
 * stored. If they are not, it opens the user creation window with score saving enabled and stops
 * there. Otherwise a 0.5 second iTween value from 0 to 1 drives the alpha of a black overlay, and
 * the tween's completion loads the main or top scene.
 */
using UnityEngine;

public class GUIScore : GUISkinBase {
	
	public Texture _texBg;
	public Texture _texWindow;
	public Texture _texButtonRetry;
	public Texture _texButtonTitle;
	public Texture _texScore;
	public Texture _texHiScore;
	public Texture _texFade;
	
	public GameObject _prefabCreateUser;
	
	private Rect _rectScreen = new Rect(0, 0, GameControllerBase.screenWidth, GameControllerBase.screenHeight);
	private Rect _rectWindow = new Rect(0, 0, 0, 0);
	private Rect _rectButtonRetry = new Rect(0, 430, 524, 116);
	private Rect _rectButtonTitle = new Rect(0, 625, 376, 83);
	private Rect _rectScoreText = new Rect(395, 235, 500, 100);
	private Rect _rectScoreTex;
	
	private bool _isHiscore;
	private bool _onFade;
	private bool _isUserCheck;
	
	private float _alpha;
	
	private string _score = "0";
	
	public bool isHiscore{
		get{ return _isHiscore; }
		set{ _isHiscore = value; }
	}
	
	public string score{
		get{ return _score; }
		set{ _score = value; }
	}
	
	public bool isUserCheck{
		get{ return _isUserCheck; }
		set{ _isUserCheck = value; }
	}
	
	void Start () {
		_rectWindow.width = _texWindow.width;
		_rectWindow.height = _texWindow.height;
		// Centres the window from its texture size, so a 600-wide window on a 1280-wide screen
		// starts at x = 340.
		_rectWindow.x = (_rectScreen.width  - _rectWindow.width)  / 2;
		_rectWindow.y = (_rectScreen.height - _rectWindow.height) / 2;
		
		_rectButtonRetry.x = (_rectScreen.width  - _rectButtonRetry.width)  / 2;
		_rectButtonTitle.x = (_rectScreen.width  - _rectButtonTitle.width)  / 2;
		
		// The badge size is read here, so isHiscore must be set before Start runs. Otherwise the
		// centred rectangle will not match the texture that OnGUI draws.
		Texture tex = _isHiscore ? _texHiScore : _texScore;
		_rectScoreTex = new Rect((_rectScreen.width - tex.width) / 2, 0, tex.width, tex.height);
	}
	
	protected override void OnGUI () {
		
		base.OnGUI ();
		
		GUI.DrawTexture(_rectScreen, _texBg);
		GUI.DrawTexture(_rectWindow, _texWindow);
		
		GUI.Label(_rectScoreText, "Distanse:" + _score + "m" , "score");
		
		if(_isHiscore){
			GUI.DrawTexture(_rectScoreTex, _texHiScore);
		} else {
			GUI.DrawTexture(_rectScoreTex, _texScore);
		}
		
		if(GUI.Button(_rectButtonRetry, _texButtonRetry)){
			
			if(_seTouch)
			{
      			AudioSource.PlayClipAtPoint(_seTouch, transform.position);
			}
			
			// _isUserCheck is cleared after the creation window opens, so the next press goes
			// straight to the fade whether or not a user was created.
			if(_isUserCheck){
				
				string id = PlayerPrefs.GetString("id");
				string name = PlayerPrefs.GetString("name");
			
				if(id == string.Empty || name == string.Empty){
				
					GameObject gui = Instantiate(
						_prefabCreateUser,
						Vector3.zero,
						Quaternion.identity) as GameObject;
				
					GUICreateUser createUser = gui.GetComponent<GUICreateUser>();
					createUser.isUpdateScore = true;
				
					GameControllerBase.ChangeInactiveTagObjects("Gui1", false);
				
					_isUserCheck = false;
				
					// Returning ends this GUI pass, so the title button and the overlay are
					// skipped for it.
					return;
				}
			}
			
			// _onFade is never cleared here, so only the first press starts a tween.
			if(!_onFade){
				_onFade = true;
				iTween.ValueTo(
					gameObject,
					iTween.Hash(
						"from",	0f,
						"to",	1f,
						"time",	0.5f,
						"onupdate", "FadeUpdateHandler",
						"oncomplete", "FadeRetryComplete",
						"oncompletetarget", gameObject));
			}
		}
		
		if(GUI.Button(_rectButtonTitle, _texButtonTitle)){
			
			if(_seTouch)
			{
      			AudioSource.PlayClipAtPoint(_seTouch, transform.position);
			}
			
			if(_isUserCheck){
				
				string id = PlayerPrefs.GetString("id");
				string name = PlayerPrefs.GetString("name");
			
				if(id == string.Empty || name == string.Empty){
				
					GameObject gui = Instantiate(
						_prefabCreateUser,
						Vector3.zero,
						Quaternion.identity) as GameObject;
				
					GUICreateUser createUser = gui.GetComponent<GUICreateUser>();
					createUser.isUpdateScore = true;
				
					GameControllerBase.ChangeInactiveTagObjects("Gui1", false);
				
					_isUserCheck = false;
				
					return;
				}
			}
			
			if(!_onFade){
				_onFade = true;
				iTween.ValueTo(
					gameObject,
					iTween.Hash(
						"from",	0f,
						"to",	1f,
						"time",	0.5f,
						"onupdate", "FadeUpdateHandler",
						"oncomplete", "FadeTitleComplete",
						"oncompletetarget", gameObject));
			}
		}
		
		if(_onFade){
			// Drawn last so that the black overlay covers everything, with its alpha following the
			// tween value passed to FadeUpdateHandler.
			GUI.color = new Color(0f, 0f, 0f, _alpha);
			GUI.DrawTexture(new Rect(-10, -10, GameControllerBase.screenWidth+10, GameControllerBase.screenHeight+10), _texFade);
		}
	}
	
	private void FadeUpdateHandler(float value){
		_alpha = value;
	}
	
	private void FadeRetryComplete(){
		Application.LoadLevel("main");
	}
	
	private void FadeTitleComplete(){
		Application.LoadLevel("top");
		AdvertisementHandler.ShowAds();
	}
}
