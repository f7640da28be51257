/*
 * Holds game-wide static state shared across scenes: a fixed 1280×720 reference size, the game
 * speed that floor scrolling reads, and a per-tag cache that lets tagged objects be switched off
 * and back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameControllerBase : MonoBehaviour
{
	public static	readonly int			_screenWidth 			= 1280;
	public static	readonly int			_screenHeight			= 720;
	
	public static	float					_gameSpeed				= 0.0f;
	public static	int						screenWidth				{ get{ return _screenWidth; } }
	public static	int						screenHeight			{ get{ return _screenHeight; } }
	public static	float					gameSpeed 				{ get{ return _gameSpeed; } }

	public static	Dictionary<string ,GameObject[]>
											_inactiveTagObjects		= new Dictionary<string, GameObject[]>();

	private static GameObject[] GetInactiveTagObjects(string key)
	{
		if (_inactiveTagObjects.ContainsKey(key)) {
			return _inactiveTagObjects[key];
		} else {
			return new GameObject[0];
		}
	}

	public static void ChangeInactiveTagObjects(string tagName, bool enable)
	{
		GameObject[] objs;
		if (enable) {
			objs = GetInactiveTagObjects(tagName);
		} else {
			// FindGameObjectsWithTag finds only active objects, so they are cached under the tag
			// for re-enabling later; when none are found, the earlier cache is kept.
			objs = GameObject.FindGameObjectsWithTag(tagName);
			if (objs.Length <= 0) return;
			_inactiveTagObjects[tagName] = objs;
		}
		foreach(GameObject obj in objs){
			if (obj) {
				GUIButtonBase.isActive = true;
				obj.SetActiveRecursively(enable);
			}
		}
	}
}
