/*
 * Builds and scrolls the course of tiles. initFloor lays one start step plus ten more. Each
 * UpdateFloor moves the whole floor toward -z by gameSpeed, and once the front tile passes z -0.5
 * it appends a new tile and sends the front one falling away. Tiles are children of this object,
 * so moving it moves them all. _stepList keeps them in course order, which getNextStep relies on
 * to find jump targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class floorManager : MonoBehaviour {
	/// <summary>
	/// Z distance between neighbouring tiles. The player also uses it for jump distance and jump
	/// time.
	/// </summary>
	public	const float		STEP_SPAN = 5;
	private const int		STEP_NUM = 10;

	public	GameObject		_step;
	public	GameObject		_hole;
	public	GameObject		_hurdle;
	public	float			rateHole { get; set; }
	public	float			rateHurdle { get; set; }

	private Vector3						_startPos;
	private List< GameObject >			_stepList  = new List< GameObject >();
	public	List< GameObject >			stepList	{
		get{
			return	_stepList;
		}
	}
	private	float						_moveDistance;
	public float	moveDistance {
		get{
			return	_moveDistance;
		}
	}
	/// <summary>
	/// Default chances for a hole and a hurdle, copied into the properties in Awake so they can be
	/// changed at run time.
	/// </summary>
	float		CREATE_RATE_HOLE = 0.1f;
	float		CREATE_RATE_HURDLE = 0.1f;

	//================================
	void Awake () {
		_startPos = transform.position;
		rateHole = CREATE_RATE_HOLE;
		rateHurdle = CREATE_RATE_HURDLE;
	}
	
	public void	UpdateFloor( inputManager input, float gameSpeed ) {

		move( gameSpeed );
		
		updateStep();
	}
	
	/// <summary>
	/// Must run before UpdateFloor or getNextFloor, since both index into the list and an empty
	/// list throws.
	/// </summary>
	public void	initFloor() {
		// 床を敷き詰める.
		Vector3		pos = transform.position;
		pos.y = _step.transform.position.y;
		GameObject	obj = Instantiate( _step, pos, Quaternion.identity ) as GameObject;
		obj.name = "step";
		obj.transform.parent = transform;
		_stepList.Add( obj );

		for ( int ii = 0; ii < STEP_NUM; ii ++ ) {
			obj = getNextFloor();
			_stepList.Add( obj );
		}
	}
	
	void	move( float gameSpeed ) {
		// 移動.
		float	z = -gameSpeed;
		transform.position += new Vector3( 0, 0, z );
		// Distance travelled so far: starting at z 0, after moving to z -12, moveDistance is 12.
		_moveDistance = _startPos.z + -transform.position.z;
	}
	
	public void	updateStep() {
		// 境界線越えたら更新.
		if ( _stepList[ 0 ].transform.position.z < -0.5f ) {
			// At most one tile is swapped per call, so the list length stays constant.
			pushFloor();
			removeFloor();
		}
	}
	
	public void	pushFloor() {
		GameObject	obj = getNextFloor();
		this._stepList.Add( obj );
	}
	
	/// <summary>
	/// The tile tilts for 2 s while dropping 4 units over 3 s. When the tilt ends, Remove destroys
	/// it. The tile leaves the list at once, so the next tile becomes index 0 while this one is
	/// still animating.
	/// </summary>
	public void	removeFloor() {
		// 移動.
		iTween.RotateTo( _stepList[ 0 ], iTween.Hash( "x", -45, "time", 2f, "oncompletetarget", _stepList[ 0 ], "oncomplete", "Remove" ) );
		iTween.MoveBy( _stepList[ 0 ], iTween.Hash( "y", -4, "time", 3f, "oncompletetarget", _stepList[ 0 ] ) );

		// リストから消去.
		this._stepList.RemoveAt( 0 );
	}
	
	GameObject	getNextFloor() {
		// 生成タイプ.
		float	rate = Random.value;				// この値より.
		float	floor = 0;							// この値が.
		GameObject	itemObj = _step;
		GameObject	obj = null;						// 高い場合生成アイテム決定.
		Vector3		SPAN = new Vector3( 0, 0, STEP_SPAN );
		// 通常ステップはさらにアイテム配置(穴と障害物).
		string	label = "step";
		// 最後のアイテムが通常ステップなら特殊アイテム有り.
		GameObject	lastObj = _stepList[ _stepList.Count - 1 ];
		// A hole or hurdle can follow only a plain step, so two hazards never sit next to each
		// other.
		if ( lastObj.name == "step" ) {
			// 穴.
			floor += rateHole;
			// The thresholds add up: with both rates 0.1, a roll of 0.07 gives a hole, 0.15 gives
			// a hurdle, and 0.3 gives a plain step.
			if ( floor >= rate ) {
				itemObj = _hole;
				label = "hole";
			} else {
				// 障害物.
				floor += rateHurdle;
				if ( floor >= rate ) {
					itemObj = _hurdle;
					label = "hurdle";
				}
			}
		}

		Vector3		createPos = lastObj.transform.position + SPAN;
		// The y comes from the chosen prefab, so each kind keeps its own height.
		createPos.y = itemObj.transform.position.y;
		obj = Instantiate( itemObj, createPos, Quaternion.identity ) as GameObject;
		obj.transform.parent = transform;
		// The name records the tile's kind; the player checks it on landing.
		obj.name = label;
		return	obj;
	}
	
	public GameObject	getNextStep( GameObject start, int next = 1 ) {
		int	index = stepList.IndexOf( start );
		// Returns null when start isn't in the list or when the target index is past the end.
		if ( index == -1 ) {
			return	null;
		}
		int	nextIndex = index + next;
		if ( nextIndex >= stepList.Count ) {
			return	null;
		}
		return	stepList[ nextIndex ];
	}
}
