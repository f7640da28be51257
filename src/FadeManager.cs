//====================================================================================
// フェードマネージャークラス
//====================================================================================
/*** シングルトン版 ***/
using UnityEngine;

//------------------------------------------------------------------------------------
// フェードマネージャークラス
//------------------------------------------------------------------------------------
public class FadeManager : Singleton<FadeManager>
{
	//================================================================================
	// 定数
	//================================================================================
	public enum TYPE
	{
		/// <summary>
		/// Values 0–2 are the fade-out kinds and 3–5 the fade-in kinds, each as normal, left or
		/// right.
		/// </summary>
		FADE_OUT_NORMAL 		= 0,
		FADE_OUT_LEFT			= 1,
		FADE_OUT_RIGHT			= 2,
		
		FADE_IN_NORMAL			= 3,
		FADE_IN_LEFT			= 4,
		FADE_IN_RIGHT			= 5,
	}

	//================================================================================
	// メンバ変数
	//================================================================================
	public static	int				_fadeTime			= 120;		// フェード時間

	FadeManager.TYPE				_type;
	private Texture2D				_tex;
	private GameObject				_fadeObj;

	//-------------------------------
	// コンストラクタ
	//-------------------------------
	public FadeManager()
	{
		// ReadPixels fills the 32×32 RGB texture from the active render target, then pixel (0,0)
		// is set white and Apply uploads the pixels.
		_tex = new Texture2D( 32, 32, TextureFormat.RGB24, false );
		_tex.ReadPixels(new Rect(0f,0f,32f,32f), 0, 0, false);
		_tex.SetPixel(0,0,Color.white);
		_tex.Apply();
		
		// A new empty GameObject carrying a GUITexture is the object that Fade tweens.
		_fadeObj				= new GameObject();
		_fadeObj.AddComponent( typeof( GUITexture ) );
	}
	
	//-------------------------------
	// フェード
	//-------------------------------
	public void Fade( GameObject callbackObj, FadeManager.TYPE type )
	{
		// Tweens _fadeObj's alpha to 0 over a fixed 0.5 seconds.
		iTween.FadeTo( _fadeObj, iTween.Hash("alpha", 0, "time", 0.5f ) );
	}
}
