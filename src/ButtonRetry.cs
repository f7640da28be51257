/*
 * Draws a "retry" button to the right of centre that starts a half-second fade to black, then loads the
 * main scene again.
 */
using UnityEngine;

public class ButtonRetry : MonoBehaviour
{
	public	GUIStyle	_style;
	public	int			_posX;
	public	int			_posY;
	public	int			_width		= 150;
	public	int			_height		= 75;

	void Awake()
	{
		// At 1280 wide with the default width: 640 − 75 + 320 = 885.
		_posX = Screen.width / 2 - _width / 2 + (Screen.width / 4);
		_posY = Screen.height / 2 - _height / 2;
	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(_posX, _posY ,_width, _height),"retry",_style)){
			Singleton<Fade>.instance.FadeOut(0.5f, gameObject);
		}
	}

	void FadeOutComplete()
	{
		Application.LoadLevel("main");
	}
}
