/*
 * Turns touches into a per-frame state for other scripts to read. The state is WAIT with no touch,
 * TOUCH_START on the frame the first touch begins, and TOUCH otherwise. The script also records
 * where that touch began and on which half of the screen.
 */
using UnityEngine;

public class inputManager : MonoBehaviour {
	public enum STATE
	{
		WAIT,
		TOUCH_START,
		TOUCH,
	}
	public enum	TOUCH_STATE
	{
		SCREEN_LEFT,
		SCREEN_RIGHT
	}

	STATE		_state;
	TOUCH_STATE	_touchState;
	Vector2		_touchPos;

	//================================
	public STATE state {
		get{
			return	_state;
		}
	}
	public TOUCH_STATE touchState {
		get{
			return	_touchState;
		}
	}
	public Vector2 touchPos {
		get{
			return	_touchPos;
		}
	}

	//================================
	// Update is called once per frame
	void Update () {
		// タッチによるアニメーション切り替え.
		// 何かに触れられていれば.
		if ( Input.touchCount > 0 ) {
			// 触れ始め.
			if ( Input.GetTouch( 0 ).phase == TouchPhase.Began ) {//指が触れた時
				// Only the first touch is checked; other fingers are ignored.
				_state = STATE.TOUCH_START;
				_touchPos = Input.GetTouch( 0 ).position;
				// The screen half is decided in physical pixels when the touch begins, and it is
				// kept until the next touch begins.
				if ( _touchPos.x < Screen.width / 2 ) {
					_touchState = TOUCH_STATE.SCREEN_LEFT;
				} else {
					_touchState = TOUCH_STATE.SCREEN_RIGHT;
				}
			}
			// 触れている間.
			else {
				// Any phase other than Began, including Ended, counts as TOUCH.
				_state = STATE.TOUCH;
			}
		} else {
			_state = STATE.WAIT;
		}
	}
}
