/*
 * Drives the player character as a state machine called once per frame through UpdatePlayer. Each
 * call first turns a tap into a pending jump, then runs the handler for the current state. A jump
 * targets a tile found through floorManager.getNextStep and is animated with iTween. Its
 * completion callback JumpEnd decides what happens next: landing on a tile not named "step" leads
 * to damage, and standing at z -0.8 or less leads to the fall sequence. DeathEnd marks that
 * sequence finished.
 */
using UnityEngine;

// 制御.
public class player : MonoBehaviour {
	public enum STATE {
		DEBUT,
		IDLE_START,
		IDLE,
		JUMP_START,
		JUMP,
		DAMAGE_START,
		DAMAGE,
		DEATH_START,
		DEATH,
		DEATH_END,
	}
	private	STATE	_state;
	public	STATE	state {
		get{
			return	_state;
		}
		set{
			_state = value;
		}
	}
	
	static	string	anmNameDebut = "syutugen";
	static	string	anmNameIdle = "taiki";
	static	string	anmNameJump = "jump";
	static	string	anmNameBigJump = "BigJump";
	static	string	anmNameDamage = "acchi";
	static	string	anmNameDance = "acchi2";
	private	float	_moveZMin = -2;
	/// <summary>
	/// Pending jump length in tiles: 2 for a tap on the left half, 1 for the right half, 0 for
	/// none.
	/// </summary>
	int		_nextJump;
	
	private GameObject	_onStepObj;
	public	GameObject	onStep{
		get{
			return	_onStepObj;
		}
		set{
			_onStepObj = value;
		}
	}
	
	private GameObject	_nextStepObj;
	public	GameObject	nextStep{
		get{
			return	_nextStepObj;
		}
	}
	
	public AudioClip 	_seJump;
	public AudioClip 	_seGround;
	public AudioClip 	_seDeath;
	public AudioClip 	_seDamage;

	public	bool	isJump() {
		if (	_state == STATE.JUMP_START
			||	_state == STATE.JUMP ) {
			return	true;
		}
		return	false;
	}

	// Use this for initialization
	void Start () {
		animation[ anmNameDebut ].speed = 0.5f;
	}
	
	/// <summary>
	/// jumpLength stays 0 unless ChangeState starts a jump during this call.
	/// </summary>
	public void	UpdatePlayer( inputManager input, floorManager floorManager, float gameSpeed ) {
		int	jumpLength = 0;
		ChangeState( input, ref jumpLength );
			
		switch ( _state ) {
		case STATE.DEBUT:
			break;
		case STATE.IDLE_START:
			IdleStart();
			break;
		case STATE.IDLE:
			Idle();
			break;
		case STATE.JUMP_START:
			JumpStart( jumpLength, floorManager, gameSpeed );
			break;
		case STATE.JUMP:
			Jump();
			break;
		case STATE.DAMAGE_START:
			DamageStart( floorManager );
			break;
		case STATE.DAMAGE:
			Damage( floorManager );
			break;
		case STATE.DEATH_START:
			DeathStart();
			break;
		case STATE.DEATH:
			Death();
			break;
		}
			
		// z位置が-2以下ならば-2に丸める(めり込み防止)
		if ( transform.position.z < _moveZMin ) {
			Vector3	pos = transform.position;
			pos.z = _moveZMin;
			transform.position = pos;
		}
	}

	void	ChangeState( inputManager input, ref int jumpLength ) {
		// Outside the main game phase, taps are ignored and a stored jump won't start.
		if ( gameControllerMain.state != gameControllerMain.STATE.GAME_MAIN ) {
			return;
		}
		// 状態をジャンプに変更.
		if ( input.state == inputManager.STATE.TOUCH_START ) {
			// A tap during a jump is stored in _nextJump and fires once the player has landed.
			if (	_state == STATE.IDLE
				||	_state == STATE.IDLE_START
				||	_state == STATE.JUMP ) {
				switch ( input.touchState ) {
				case inputManager.TOUCH_STATE.SCREEN_LEFT:
					_nextJump = 2;
					break;
				case inputManager.TOUCH_STATE.SCREEN_RIGHT:
					_nextJump = 1;
					break;
				}
			}
		}
		
		// The jump starts in the same call: a left tap while IDLE sets _nextJump to 2, which
		// becomes jumpLength 2, and JumpStart runs this frame.
		if ( _state != STATE.JUMP && _nextJump > 0 ) {
			jumpLength = _nextJump;
			_state = STATE.JUMP_START;
			_nextJump = 0;
		}
	}
	
	void	DebutEnd() {
		IdleStart();
	}

	void	IdleStart() {
		animation.CrossFade( anmNameIdle );
		_state = STATE.IDLE;
	}

	void	Idle() {
		// Y位置移動.
		if ( _nextStepObj != null ) {
			// Keeps the current tile's x and z but takes the height of the tile last targeted.
			Vector3		moveTo = _onStepObj.transform.position;
			StepBase	nextStepBase = _nextStepObj.GetComponent< StepBase >();
			moveTo.y = nextStepBase.height;
			iTween.MoveUpdate( gameObject, iTween.Hash( "position", moveTo, "time", 0.1f ) );
		}
		// 落下開始.
		if ( transform.position.z <= -0.8) {
			// The floor carries the player back, and at z -0.8 or less the fall begins.
			_state = STATE.DEATH_START;
		}
	}

	void	JumpStart( int jumpLength, floorManager floorManager, float gameSpeed ) {
		// ジャンプ配置.
		GameObject	nextStepObj = floorManager.getNextStep( _onStepObj, jumpLength );
		// When no tile exists that far ahead, the jump is cancelled and the player returns to
		// idle.
		if ( nextStepObj == null ) {
			_state = STATE.IDLE_START;
			return;
		}
		_nextStepObj = nextStepObj;
		StepBase			nextStepBase = _nextStepObj.GetComponent<StepBase>();
			
		// 移動
		float	jumpHeight = nextStepBase.height - transform.position.y;	// ステップ上昇値.
		// Example: with span 5 and gameSpeed 0.05, jumpLength 2 gives 100 * 0.01 * 2 = 2, clamped
		// to 1.3 s. With gameSpeed 0.5 and length 1, the time is 0.1 s.
		float	time = floorManager.STEP_SPAN / gameSpeed;
		time = time * 0.01f * jumpLength;	// ジャンプ速度を調整.
		time = Mathf.Max( time, 0.01f );
		time = Mathf.Min( time, 1.3f );	// 100で割っているのでMAXは1.3.
		string	anmName = jumpLength > 1 ? anmNameBigJump : anmNameJump;
		animation.Stop();
		animation.Play( anmName );
		float	animationLength = animation[ anmName ].length;
		// The frame-rate factor cancels out, leaving clip length divided by jump time, so a 1 s
		// clip over a 0.5 s jump plays at speed 2.
		animation[ anmName ].speed= Application.targetFrameRate * animationLength
						/ ( Application.targetFrameRate * time );
		// Moves forward span times length tiles; when this move completes, JumpEnd is called.
		iTween.MoveBy( gameObject, iTween.Hash( "z", floorManager.STEP_SPAN * jumpLength,
						"time", time, "easetype", iTween.EaseType.easeInOutQuad,
						"oncomplete", "JumpEnd", "oncompletetarget", gameObject ) );	// 前方へのジャンプ.
		// Height change to the target tile, applied evenly over the same time as the forward move.
		iTween.MoveAdd( gameObject, iTween.Hash( "y", jumpHeight, "time", time, "easetype", iTween.EaseType.linear ) );	// 上昇.
		// SE.
		audio.PlayOneShot( _seJump, 0.5f );
		// The state stays JUMP until JumpEnd, since Jump() does nothing in between.
		_state = STATE.JUMP;
	}

	void	Jump() {
	}

	void	JumpEnd() {
		// いったん待機モーションへ戻る.
		animation.CrossFade( anmNameIdle );
		// 着地したステップを代入.
		_onStepObj = _nextStepObj;
		// Landing on a hole or hurdle leads to damage and drops any stored jump.
		if ( _onStepObj.name != "step" ) {
			_state = STATE.DAMAGE_START;
			_nextJump = 0;
		} else {
			// 落下開始.
			if ( transform.position.z <= -0.8) {
				_state = STATE.DEATH_START;
			}
			else {
				_state = STATE.IDLE;
			}
		}
	}

	void	DamageStart( floorManager floorManager ) {
		// ダメージモーション再生.
		animation.Play( anmNameDamage );
		audio.PlayOneShot( _seDamage );
			
		// ダメージを与えるオブジェクトの手前に配置.
		GameObject	nextStepObj = floorManager.getNextStep( _onStepObj, 1 );
		// The tile after the hazard becomes the target the player is pulled onto during DAMAGE.
		if ( nextStepObj == null ) {
			// With no tile beyond the hazard, the dance clip plays and the player goes idle.
			animation.CrossFade( anmNameDance );
			_state = STATE.IDLE;
			return;
		}
		_nextStepObj = nextStepObj;
		_state = STATE.DAMAGE;
	}
		
	void	Damage( floorManager floorManager ) {
		// Eases toward the next tile on every frame while the damage clip plays.
		iTween.MoveUpdate( gameObject, iTween.Hash( "position", _nextStepObj.transform.position, "time", 2.5f ) );
		
		// 再生が終わったらジャンプエンドをコール.
		if ( ! animation.IsPlaying( anmNameDamage ) ) {
			// JumpEnd makes the tile after the hazard the current one and repeats the landing
			// checks, so a second hazard there starts damage again.
			JumpEnd();
		}
	}
		
	void	DeathStart() {
		// Detached so the fall tween moves the player in world space.
		gameObject.transform.parent = null;
		Vector3	pos = transform.position;
		pos.y = -0.5f;
		transform.position = pos;
		// The fall starts only when the player is idle, not animating, or dancing. Otherwise the
		// state stays DEATH_START and is checked again next frame, for example while the damage
		// clip is still playing.
		if (	animation.IsPlaying( anmNameIdle )
			||	! animation.isPlaying
			||	animation.IsPlaying( anmNameDance ) ) {
		// SE.
		audio.PlayOneShot( _seDeath );
			// ダメージモーション再生.
			animation.CrossFade( anmNameDamage );
			// When this move completes, DeathEnd is called.
			iTween.MoveTo( gameObject, iTween.Hash( "position", new Vector3( 0, 4, -2 ), "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "DeathEnd", "oncompletetarget", gameObject ) );
			iTween.RotateTo( gameObject, iTween.Hash( "x", -30, "y", 180, "time", 1.5f ) );
			_state = STATE.DEATH;
		}
	}
		
	void	Death() {
	}

	void	DeathEnd() {
		// UpdatePlayer has no case for DEATH_END, so no state handler runs after this.
		_state = STATE.DEATH_END;
	}
}
