/*
 * Singleton that gets Android's vibrator service once, in its constructor. It vibrates either by
 * event kind or for a given number of milliseconds.
 */
using UnityEngine;

public class VibrateManager : Singleton< VibrateManager > {
	public enum	TYPE {
		JUMP,
		JUMP_END,
		HURDLE,
		HOLE
	}

    public	VibrateManager() {
    	AndroidJavaClass	unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject	androidObj = unityPlayer.GetStatic< AndroidJavaObject >( "currentActivity" );
    	_androidJavaObj = androidObj.Call< AndroidJavaObject >( "getSystemService", "vibrator" );
    	androidObj.Dispose();
    	unityPlayer.Dispose();
    }

	/// <summary>
	/// Static, so every instance shares the same service object.
	/// </summary>
	static	AndroidJavaObject	_androidJavaObj = null;	

	~VibrateManager() {
		if ( _androidJavaObj != null ) {
			_androidJavaObj.Dispose();
		}
	}

	public	void	Vibrate( TYPE type ) {
		int	msec;
		switch(type){
			// Hole and hurdle vibrate for 500 ms; JUMP, JUMP_END and any other value vibrate for
			// 100 ms.
			case TYPE.HOLE: msec = 500; break;
			case TYPE.HURDLE: msec = 500; break;
			default:
				msec = 100;
				break;
		}

		// Both the Unity vibration and the Android call with the duration are made.
		Handheld.Vibrate();
		_androidJavaObj.Call( "vibrate", msec );
	}

	public	void	Vibrate( int msec ) {
		Handheld.Vibrate();

		_androidJavaObj.Call( "vibrate", msec );
	}
}	
