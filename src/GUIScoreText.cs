/*
 * Draws the heads-up distance label, "Distance:" plus the score string and "m", in a 100-pixel
 * strip across the top of the virtual screen.
 */
using UnityEngine;

public class GUIScoreText : GUISkinBase {
	private string _scoreBase = "Distance:";
	private string _score = "0";
	
	private Rect _rect = new Rect(0, 0, GameControllerBase.screenWidth, 100);
	
	public string score{
		get{ return _score; }
		set{ _score = value; }
	}
	
	protected override void Awake ()
	{
		base.Awake ();
	}
	
	protected override void OnGUI () {
		
		base.OnGUI();
		
		GUI.Label(_rect, _scoreBase + _score + "m" );
	}
}
