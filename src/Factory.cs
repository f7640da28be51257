/*
 * Scrolls the third material's texture along U each frame, in proportion to
 * GameControllerBase.gameSpeed.
 */
using UnityEngine;

public class Factory : MonoBehaviour
{
	private	Material	_matFloor;
	private Vector2		_floorTextureOffset = Vector2.zero;

	void Awake()
	{
		_matFloor	= renderer.materials[2];
	}
	
	private void Update()
	{
		if( _matFloor != null )
		{
			// The per-frame shift is 46.85 / texture width × gameSpeed, not scaled by frame time;
			// a 512-wide texture at speed 1 moves about 0.0915 per frame.
			_floorTextureOffset.x -= getOffsetTextureScroll( GameControllerBase.gameSpeed );
			_matFloor.SetTextureOffset("_MainTex",_floorTextureOffset );
		}		
	}
	
	private float getOffsetTextureScroll( float gameSpeed )
	{
		float roadLength		= 46.85f / _matFloor.GetTexture( "_MainTex" ).width;

		return roadLength * gameSpeed;
	}
}
