/*
 * Fits the attached camera's viewport to the design resolution's aspect ratio by adding side or
 * top and bottom bars. It publishes the GUI scale and pixel offset as statics for OnGUI scripts,
 * then removes its own component after Awake.
 */
using UnityEngine;

public class	cameraManager : MonoBehaviour {
	static	public	Vector2		scale;
	static	public	Vector2		offset;
	// Use this for initialization
	private void	Awake () {
		setAspect( GameControllerBase.screenWidth, GameControllerBase.screenHeight );
		Destroy( this );
	}
	
	void	setAspect( float width, float height ) {
		Camera	camera = gameObject.GetComponent< Camera >();

		// 画面比を取得.
		float	screen_ratio = height / width;
		// 画面比を取得.
		float	device_ratio =(float)Screen.height / (float)Screen.width;
		float	viewport_width;
		// The design is taller for its width than the device, so the viewport narrows and bars
		// appear at the sides.
		if ( screen_ratio > device_ratio ) {
			viewport_width = device_ratio / screen_ratio;
			// viewportを正しい位置にずらす
			camera.rect = new Rect( ( 1.0f - viewport_width ) * 0.5f, 0, viewport_width, 1 );
			// GUIのスケール再計算.
			scale.x = (Screen.width - camera.rect.x * Screen.width * 2 ) / width;
			scale.y = Screen.height / height;
		} else {
			// Example: a 480x800 design (ratio 1.667) on a 1080x1920 device (ratio 1.778) lands
			// here, with viewport height 0.9375 and y 0.03125.
			viewport_width = screen_ratio / device_ratio;
			// viewportを正しい位置にずらす
			camera.rect = new Rect( 0, ( 1.0f - viewport_width ) * 0.5f, 1, viewport_width );
			// GUIのスケール再計算.
			scale.x = Screen.width / width;
			// In that example, scale.x = 1080 / 480 = 2.25 and scale.y = (1920 - 120) / 800 =
			// 2.25, so both axes scale equally.
			scale.y = (Screen.height - camera.rect.y * Screen.height * 2 ) / height;
		}
		// The pixel origin of the viewport, which GUI matrices use to move drawing past the bar.
		offset.x = camera.rect.x * Screen.width;
		offset.y = camera.rect.y * Screen.height;
	}
}
