/*
 * Shows frames per second, recomputed every half second of real time, together with the current
 * game speed, in the attached GUIText.
 */
using UnityEngine;

public class fpsCounter : MonoBehaviour {
	private int		frame;
	private float	frameRate;
	private float	oldTime;
	private const float	INTERVAL = 0.5f;
	
	// Use this for initialization
	void Start () {
		oldTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		frame ++;
		float	time = Time.realtimeSinceStartup - oldTime;
		if ( time >= INTERVAL ) {
			// For example, 30 frames over 0.5 s gives 60.
			frameRate = frame / time;
			guiText.text = frameRate.ToString();
			oldTime = Time.realtimeSinceStartup;
			frame = 0;
		}
		// Runs every frame and overwrites the text set inside the interval check, adding the game
		// speed on a second line.
		guiText.text = frameRate.ToString() + "\r\n" + GameControllerBase.gameSpeed.ToString();
	}
}
