/*
 * Draws a "title" button centred on the left quarter of the screen; clicking it loads the top
 * scene at once, without a fade.
 */
using UnityEngine;

public class ButtonTitle : MonoBehaviour
{
	public	GUIStyle	_style;
	public	int			_posX;
	public	int			_posY;
	public	int			_width		= 150;
	public	int			_height		= 75;

	void Awake()
	{
		_posX = Screen.width / 4 - _width / 2;
		_posY = Screen.height / 2 - _height / 2;
	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(_posX, _posY ,_width, _height),"title",_style)){
			Application.LoadLevel("top");
		}
	}
}
