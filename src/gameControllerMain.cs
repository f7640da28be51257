/*
 * Runs one round as a per-frame state machine. Start launches a coroutine that switches the shared
 * static state to main play after a delay, and Update dispatches on that state. In main play the
 * speed is stepped first, then the player and floor are moved with it, and the floor's travelled
 * distance becomes the score. Passing a level's distance changes the floor's obstacle rates and
 * eases the speed to that level's start speed. A fall ends play. Once the death finishes, the end
 * score is shown and posted online a single time.
 */
using UnityEngine;
using System.Collections;

public class gameControllerMain : GameControllerBase
{
	public GameObject _playerObj;
	public GameObject _floorObj;
	public GameObject _cameraFilterObj;
	public GameObject _endScoreObj;
	public GameObject _scoreObj;
	public GameObject _guiCreateUserObj;
	private GameObject _endScore;
	private GameObject _objCountdown;

	private inputManager _input;
	private player _player;
	private floorManager _floorManager;
	private DrawNumber _countdown;
	private GUIScoreText _scoreText;
	/// <summary>
	/// Static, so the static state property exposes it to other scripts without a reference to this
	/// controller.
	/// </summary>
	private static STATE _state = STATE.GAME_START;
	private int _score = 0;
	private bool _isHiScore = false;
	public GUISkin _skin;
	private int _level = 0;
	private bool _slowdown = false;

	//Rankingに送るURL
	private string _urlRankingSave = "http://ranking-server.example/ranking/save";

	public int fps = 30;


	public static float GAME_SPEED_MAX = 0.8f;	//最高スピード (distance/sec)
	public static float GAME_SPEED_MIN = 1.0f;	//最低スピード (distance/sec)
	public static float GAME_SPEED_ADD = 0.0003f;	//speed増加量


	public struct GAME_LEVEL
	{
		public float startSpeed;
		public float addSpeed;
		public float rateHole;
		public float rateHurdle;
		public float changeDistance;

		public GAME_LEVEL(float startSpeed, float addSpeed, float rateHole, float rateHurdle, float distance = 100)
		{
			this.startSpeed = startSpeed;
			this.addSpeed = addSpeed;
			this.rateHole = rateHole;
			this.rateHurdle = rateHurdle;
			this.changeDistance = distance;
		}
	}
	
	/// <summary>
	/// Level 0 is used at the start. A row is left once the score passes its changeDistance times
	/// 100; the last row's index caps _level.
	/// </summary>
	public readonly GAME_LEVEL[] gameLevel =
	{
		new GAME_LEVEL(0.0f, 0.0003f, 0.15f, 0.15f, 100),   //game start level 0
		new GAME_LEVEL(0.5f, 0.0003f, 0.3f, 0.15f, 300),	//game start level 1
		new GAME_LEVEL(0.3f, 0.0006f, 0.15f, 0.15f, 350),	//game start level 2
		new GAME_LEVEL(0.6f, 0.0008f, 0.15f, 0.3f, 600),	//game start level 3
		new GAME_LEVEL(0.3f, 0.0008f, 0.15f, 0.15f, 650),	//game start level 4
		new GAME_LEVEL(0.7f, 0.0008f, 0.2f, 0.2f, 1000),	//game start level 5
		new GAME_LEVEL(0.3f, 0.0008f, 0.15f, 0.15f, 1050),	//game start level 6
		new GAME_LEVEL(0.7f, 0.0008f, 0.3f, 0.2f, 1600),	//game start level 7
		new GAME_LEVEL(0.3f, 0.0008f, 0.15f,	0.15f, 1650),	//game start level 8
		new GAME_LEVEL(0.75f, 0.0008f, 0.15f,	0.15f, 2000),	//game start level 9
		new GAME_LEVEL(0.3f, 0.0008f, 0.15f,	0.15f, 2050),	//game start level 10
		new GAME_LEVEL(0.75f, 0.0008f, 0.3f, 0.3f, 2500),	//game start level 11
		new GAME_LEVEL(0.3f, 0.0008f, 0.15f,	0.15f, 2550),	//game start level 12
		new GAME_LEVEL(0.75f, 0.0008f, 0.2f,	0.3f, 9999),	//game start level 13
	};


	public enum STATE
	{
		GAME_START,             // スタート演出
		GAME_MAIN,              // メインゲーム
		GAME_OVER,              // ゲームオーバー
		GAME_CREATE_USER,		//ユーザーIDの生成
		GAME_RETRY,				// リトライ選択
	}
	public static STATE state
	{
		get
		{
			return _state;
		}
	}

	void Awake()
	{
		Application.targetFrameRate = fps;

		// ゲームスピード初期化
		GameControllerBase._gameSpeed = 0.0f;

		// InputManager取得
		_input = GetComponent("inputManager") as inputManager;

		// FloorManager取得
		_floorManager = _floorObj.GetComponent("floorManager") as floorManager;
		_floorManager.initFloor();

		// Player生成
		_playerObj = Instantiate(_playerObj, _floorManager.transform.position, Quaternion.identity) as GameObject;
		// Parenting the player to the floor makes it follow the floor's transform. The prefab
		// field is overwritten with the spawned instance, which the camera then traces.
		_playerObj.transform.parent = _floorObj.transform;
		_player = _playerObj.GetComponent("player") as player;
		// The player must begin on the first step, so initFloor has to run before this line.
		_player.onStep = _floorManager.stepList[0];


		//スコア表示
		_scoreObj = Instantiate(_scoreObj, Vector3.zero, Quaternion.identity) as GameObject;
		_scoreText = _scoreObj.GetComponent<GUIScoreText>();

		//フェードイン
		Singleton<Fade>.instance.FadeIn(0.75f, null);

		//スキン差し替え
		GUISkinBase.skin = _skin;

		//カメラトレース開始
		CameraTrace camTrace = Camera.mainCamera.GetComponent<CameraTrace>();
		camTrace.Init( _playerObj );

		_slowdown = false;
	}

	void Start()
	{
		StartCoroutine( Countdown() );
	}

	void Update()
	{
		switch (_state)
		{
		case STATE.GAME_START:
			UpdateGameStart();
			break;
		case STATE.GAME_MAIN:
			UpdateGameMain();
			break;
		case STATE.GAME_OVER:
			UpdateGameOver();
			break;
		case STATE.GAME_RETRY:
			UpdateGameRetry();
			break;
		}
	}

	void UpdateGameStart()
	{

	}

	void UpdateGameMain()
	{
		// ゲームスピード制御
		UpdateGameSpeed();

		_player.UpdatePlayer(_input, _floorManager, _gameSpeed);
		_floorManager.UpdateFloor(_input, _gameSpeed);

		//スコア表示
		_score = (int)(_floorManager.moveDistance * 100f);
		_scoreText.score = (_score * 0.01f).ToString("N2");

		if (isGameOver())
		{
			_state = STATE.GAME_OVER;
			_player.state = player.STATE.DEATH_START;

			// Reading a missing key gives 0, so the first finished run with a positive score sets
			// the high score. A tie does not replace it.
			int hiscore = PlayerPrefs.GetInt("score");
			if (hiscore < _score)
			{
				PlayerPrefs.SetInt("score", _score);
				_isHiScore = true;
			}
		}
	}

	void UpdateGameOver()
	{
		// Player and floor keep updating after the fall so the death sequence can play out until
		// it reports DEATH_END.
		_player.UpdatePlayer(_input, _floorManager, _gameSpeed);
		_floorManager.UpdateFloor(_input, _gameSpeed);

		if (_player.state == player.STATE.DEATH_END)
		{
			InitRetry();
			_state = STATE.GAME_RETRY;
		}
	}

	void InitRetry()
	{
		// スコアの表示
		if (_endScore == null)
		{
			// The null check limits the panel and the upload to one time, even if InitRetry is
			// called again.
			_endScore = Instantiate(_endScoreObj, _endScoreObj.transform.position, Quaternion.identity) as GameObject;
			GUIScore guiScore = _endScore.GetComponent<GUIScore>();
			guiScore.score = (_score * 0.01f).ToString("N2");
			guiScore.isHiscore = _isHiScore;

			guiScore.isUserCheck = true;
			
			StartCoroutine( SaveRankingDataRequest() );
		}
		
		// 邪魔なので消しておく。
		Destroy(_scoreObj);

		// BGM停止
		audio.Stop();
	}

	void UpdateGameRetry()
	{
		_floorManager.UpdateFloor(_input, _gameSpeed);
	}

	IEnumerator Countdown()
	{
		yield return new WaitForSeconds(1.2f);

		_state = STATE.GAME_MAIN;
		// Level 0's start speed is zero, so the runner starts still and speeds up from there.
		_gameSpeed = gameLevel[_level].startSpeed;
	}

	/// <summary>
	/// ゲームオーバーかどうかを返す
	/// </summary>
	/// <returns>ゲームオーバーならtrue / 違うならfalse</returns>
	bool isGameOver()
	{
		if (_player == null || _player.transform.position.z <= -0.8f)
		{
			return true;
		}
		return false;
	}


	void UpdateGameSpeed()
	{
		// With level 0's distance of 100, the level steps up once the score passes 10000, which
		// means a distance above 100.
		if (gameLevel[_level].changeDistance * 100f < _score && gameLevel.Length-1 > _level)
		{
			_level++;
			_floorManager.rateHole = gameLevel[_level].rateHole;
			_floorManager.rateHurdle = gameLevel[_level].rateHurdle;
			
			_slowdown = true;
			// The tween calls speedDwonGameSpeed each frame with the eased value. While _slowdown
			// is set, the increment below is skipped so it does not fight the tween.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", _gameSpeed, "to", gameLevel[_level].startSpeed, "time", 1f,
			               "onupdate", "speedDwonGameSpeed", "oncomplete", "speedDwonComplete", "oncompletetarget", this.gameObject));
		}

		float fpsRate=1f;
		if (Application.targetFrameRate<=30){
			// The per-frame increase doubles at 30 fps or below. For example, 0.0003 times 2 gives
			// 0.0006 per frame, or 0.018 per second at 30 fps.
			fpsRate = 2f;
		}

		//とりあえず、１番目だけスピードが上がる。
		if(!_slowdown && _level == 0){
			// Past level 0 nothing adds to the speed, so it stays at whatever the last tween left.
			_gameSpeed = Mathf.Min(_gameSpeed + gameLevel[_level].addSpeed * fpsRate, GAME_SPEED_MAX);
		}

	}

	void speedDwonGameSpeed(float speed)
	{
		_gameSpeed = speed;
	}
	void speedDwonComplete()
	{
		_slowdown = false;
	}

	/// <summary>
	/// ランキングサイトにユーザー情報を送る。
	/// </summary>
	/// <returns>The ranking data request.</returns>
	public IEnumerator SaveRankingDataRequest()
	{
		//データをキーにして保存
		string id = PlayerPrefs.GetString("id");
		string name = PlayerPrefs.GetString("name");

		//未保存なら実行しない。
		if (id == string.Empty || name == string.Empty)
		{
			yield break;
		}

		// The form carries the stored id and name plus the raw hundredths score. The response is
		// awaited but not read.
		WWWForm form = new WWWForm();
		form.AddField("id", id);
		form.AddField("name", name);
		form.AddField("score", _score.ToString());
		WWW saveRanking = new WWW(_urlRankingSave, form);
		yield return saveRanking;
	}
}
