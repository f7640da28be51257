/*
 * Makes the camera trail a target at the offset recorded by Init, easing toward it over two
 * seconds while keeping its own height.
 */
using UnityEngine;

public class CameraTrace : MonoBehaviour
{	
	public	GameObject	_target;
	public	float		_length;
	public	Vector3		_vec		= Vector3.zero;

	public void Init( GameObject target )
	{
		_target		= target;
		_vec		= transform.position - _target.transform.position;
		_length		= _vec.magnitude;
		_vec.Normalize();
	}
	
	void Update()
	{
		if( _target )
		{
			Vector3 temp = _target.transform.position + _vec * _length;
			// Holding y means only x and z follow the target; a camera at (0,5,-10) over a target
			// moving to (3,0,0) heads for (3,5,-10).
			temp.y = transform.position.y;
			iTween.MoveUpdate( gameObject, iTween.Hash(
				"position", temp,
				"time", 2.0f
			));
		}
	}	
}
