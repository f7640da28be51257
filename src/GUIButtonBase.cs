/*
 * Runs a touch button on a GUITexture through a four-state cycle that is checked every frame. A
 * new first touch inside the texture moves WAIT to DOWN and plays the optional clip. A held touch
 * moves DOWN to PRESS. Lifting every touch moves DOWN or PRESS to UP, and UP returns to WAIT on
 * the next frame. Each frame, the callback for the state that was current when Update began runs
 * after that frame's transition check. The static isActive flag is shared by all buttons, and the
 * base down callback clears it.
 */
using UnityEngine;

public class GUIButtonBase : MonoBehaviour
{
	public enum STATE
	{
		WAIT,
		DOWN,
		PRESS,
		UP,
	}
	[SerializeField]
	private GUIButtonBase.STATE _state;
	
	[SerializeField]
	public AudioClip _se;
	
	[SerializeField]
	public static bool isActive = true;

	public GUIButtonBase.STATE state{
		get{return _state;}
	}
	
	protected virtual void CallbackDown(){isActive = false;}
	protected virtual void CallbackPress(){}
	protected virtual void CallbackUp(){}
	
	protected virtual void Awake()
	{
		Vector3 pos = this.transform.position;
		pos.z = 2;
		this.transform.position = pos;
	}
	
	protected virtual void Start(){
		// Scales the inset from designed pixels by the camera scale, so a 200x80 inset with scale
		// (1.5, 1.5) becomes 300x120.
		Rect rect = guiTexture.pixelInset;
		rect.width *= cameraManager.scale.x;
		rect.height *= cameraManager.scale.y;
		guiTexture.pixelInset = rect;
	}
	
	protected virtual void Update ()
	{
		
		
		switch ( _state ){
		case STATE.WAIT:
			UpdateStateWait();
			break;
 
		case STATE.DOWN:
			UpdateStateDown();
			CallbackDown();
			break;
 
		case STATE.PRESS:
			UpdateStatePress();
			CallbackPress();
			break;
 
		case STATE.UP:
			UpdateStateUp();
			CallbackUp();
			break;
		}
	}
 
	private void UpdateStateWait()
	{
		if ( Input.touchCount > 0 ){
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began){
				Vector2 pos = touch.position;
				pos.x -= cameraManager.offset.x;
				pos.y -= cameraManager.offset.y;
				if (guiTexture.HitTest(pos)){
					_state = STATE.DOWN;
					if(_se){
						AudioSource.PlayClipAtPoint(_se, transform.position);
					}
				}
			}
		}
	}
 
	private void UpdateStateDown()
	{
		if ( Input.touchCount > 0 ){
			Touch touch = Input.GetTouch(0);
			if ( touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary ){
				_state = STATE.PRESS ;
			}
		} else {
			// タッチが外れた場合
			_state = STATE.UP ;
		}
	}
 
	private void UpdateStatePress()
	{
		if ( Input.touchCount > 0 ){
			Touch touch = Input.GetTouch(0);
			if ( touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary ){
				_state = STATE.PRESS;
			}
		} else {
			// タッチが外れた場合
			_state = STATE.UP;
		}
	}
 
	private void UpdateStateUp()
	{
		// 状態を、押されていない状態にする
		_state = STATE.WAIT;
	}
}
