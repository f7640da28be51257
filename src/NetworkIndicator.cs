using UnityEngine;

/// <summary>
/// Draws a full-screen background with a spinner texture at the centre of the design area. The
/// spinner's angle grows a little on each OnGUI call. Rectangles are in design units because the
/// GUI matrix applies cameraManager's scale and offset.
/// </summary>
public class NetworkIndicator : MonoBehaviour {
	public	Texture2D	_texBackground = null;
	public	Texture2D	_texIndicator = null;
	Rect			_rectIndicator;
	Vector2			_screenSize = new Vector2( GameControllerBase.screenWidth, GameControllerBase.screenHeight );
	Rect			_rectScreen = new Rect( 0, 0, GameControllerBase.screenWidth, GameControllerBase.screenHeight );
	/// <summary>
	/// Recomputed in Awake. The pivot is in physical screen pixels, not design units.
	/// </summary>
	Vector2			_pivotPoint = new Vector2( Screen.width / 2, Screen.height / 2 );
	float			_angle = 0.0f;
	//================================
	void OnGUI() {
		GUI.depth = 0;
		GUI.matrix = Matrix4x4.TRS( new Vector3( cameraManager.offset.x, cameraManager.offset.y, 0 ), Quaternion.identity, new Vector3( cameraManager.scale.x, cameraManager.scale.y, 1 ) );
		GUI.DrawTexture( _rectScreen, _texBackground );
		GUIUtility.RotateAroundPivot( _angle, _pivotPoint );
		GUI.DrawTexture( _rectIndicator , _texIndicator );
		// The angle grows once per OnGUI call, and there can be several calls per frame, so the
		// spin rate follows the GUI event count.
		_angle += 0.2f;
	}
	void	Awake() {
		// Centres the spinner in the design area: with a 480-wide design and a 64-wide texture, x
		// = (480 - 64) / 2 = 208.
		_rectIndicator = new Rect( ( _screenSize.x - _texIndicator.width ) / 2, ( _screenSize.y - _texIndicator.height ) / 2, _texIndicator.width, _texIndicator.height );
		_pivotPoint = new Vector2( Screen.width / 2, Screen.height / 2 );
	}
}
