/*
 * Base for behaviours that draw with OnGUI. It installs a shared skin and a matrix that maps the
 * design resolution onto the letterboxed camera area. Awake builds that matrix from the static
 * scale and offset that cameraManager computes, so those must already be set when Awake runs.
 * Subclasses that override Awake or OnGUI need to call base to keep this.
 */
using UnityEngine;

public class GUISkinBase : MonoBehaviour {
	static	public GUISkin		_skin = null;
	[ SerializeField ]
	public AudioClip			_seTouch = null;
	Matrix4x4					_matGui = Matrix4x4.identity;

	private	static	Vector2	_screenSize = new Vector2( GameControllerBase.screenWidth, GameControllerBase.screenHeight );

	//================================
	static public	GUISkin	skin {
		get{
			return	_skin;
		}
		set{
			_skin = value;
		}
	}

	public	Vector2		screenSize {
		get{
			return	_screenSize;
		}
	}
	//================================

	protected	virtual	void	Awake() {
		// The matrix is built only once, so later changes to cameraManager.scale or offset don't
		// reach an existing instance.
		_matGui = Matrix4x4.TRS( new Vector3( cameraManager.offset.x, cameraManager.offset.y, 0 ), Quaternion.identity, new Vector3( cameraManager.scale.x, cameraManager.scale.y, 1 ) );
	}

	//================================
	protected	virtual	void	OnGUI() {
		// GUIスキン装着.
		if ( _skin ) {
			GUI.skin = _skin;
		}
		// GUI.matrix is global GUI state, so it is set again on every OnGUI pass rather than once.
		GUI.matrix = _matGui;
	}

	//==============================================
	// 矩形判定.
	protected	bool	OnRect( Rect rect, Vector2 vec ) {
		// The edges count as inside: for rect (10,10,20,20), a point at x 30 and y 30 returns
		// true.
		if (	rect.x <= vec.x
			&&	rect.x + rect.width >= vec.x
			&&	rect.y <= vec.y
			&&	rect.y + rect.height >= vec.y ) {
			return	true;
		}
		return	false;
	}
}
