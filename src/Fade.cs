//====================================================================================
// フェードクラス
//====================================================================================
using UnityEngine;

//------------------------------------------------------------------------------------
// フェードクラス
//------------------------------------------------------------------------------------
public class Fade : Singleton<Fade>
{
	//================================================================================
	// メンバー変数
	//================================================================================
	public	GameObject	_fadeObj;											// フェード用のオブジェクト
	/// <summary>
	/// Alpha starts at 0. FadeIn and FadeOut overwrite only alpha, so a colour set through the
	/// color property applies to later fades, but it reaches the texture only when a fade starts.
	/// </summary>
	private Color		_color = new Color( 0.0f, 0.0f, 0.0f, 0.0f );		// フェードの色とアルファ値

	//-------------------------------------------------------------------------------
	// コンストラクタ
	//-------------------------------------------------------------------------------
	public Fade()
	{
		// Instantiates the Fade prefab from Resources at z 10; the guiTexture assignment below
		// requires the prefab to carry a GUITexture.
		if( _fadeObj == null )
		{
			// フェードに使用するオブジェクトの取得
			_fadeObj = Object.Instantiate( Resources.Load( "prefabs/GUI/Fade" ), 
			                      new Vector3(0.0f, 0.0f, 10.0f), 
			                      Quaternion.identity ) as GameObject;
		}
		
		// アルファ値をセット
		_fadeObj.guiTexture.color = _color;
		
		// シーンが変わってもオブジェクトを破棄しないように
		Object.DontDestroyOnLoad( _fadeObj );
	}
	
	//-------------------------------------------------------------------------------
	// フェードの色
	//-------------------------------------------------------------------------------
	public Color color
	{
		get{ return _color; }
		set{ _color = value;}
	}
	
	//-------------------------------------------------------------------------------
	// フェードイン
	//-------------------------------------------------------------------------------
	public void FadeIn( float speed, GameObject callbackObj )
	{
		// Without an overlay it logs and returns, so no callback is ever sent.
		if( _fadeObj == null )
		{
			Debug.Log( "error _fadeObj none!" );
			return;
		}
		
		// Alpha is forced to 1 first, so every fade-in starts from fully opaque even if an earlier
		// fade was still running.
		_color.a = 1.0f;
		_fadeObj.guiTexture.color = _color;
		if( callbackObj == null )
		{
			// speed is the tween duration in seconds, so larger values fade more slowly; the title
			// screen uses 0.75.
			iTween.FadeTo( _fadeObj, iTween.Hash("alpha", 0, "time", speed ) );
		}
		else
		{
			// When the tween finishes, iTween sends the message FadeInComplete to callbackObj,
			// which needs a method of that name to react.
			iTween.FadeTo( _fadeObj, iTween.Hash( "alpha", 0, 
				                                 "time", speed,
			                                     "oncomplete", "FadeInComplete", 
			                                     "oncompletetarget", callbackObj ) );
		}
	}
	
	//-------------------------------------------------------------------------------
	// フェードアウト
	//-------------------------------------------------------------------------------
	public void FadeOut( float speed, GameObject callbackObj )
	{
		if( _fadeObj == null )
		{
			Debug.Log( "error _fadeObj none!" );
			return;
		}
		
		// Mirrors FadeIn: alpha is forced fully transparent, then tweened to opaque alpha 1.
		_color.a = 0.0f;
		_fadeObj.guiTexture.color = _color;
		if( callbackObj == null )
		{
			iTween.FadeTo( _fadeObj, iTween.Hash("alpha", 1, "time", speed ) );
		}
		else
		{
			// Sends FadeOutComplete to callbackObj on completion; the retry button passes itself and
			// loads the main scene there.
			iTween.FadeTo( _fadeObj, iTween.Hash( "alpha", 1,
			                                     "time", speed, 
			                                     "oncomplete", "FadeOutComplete", 
			                                     "oncompletetarget", callbackObj ) );
		}
	}

}
