/*
 * Aligns the object with the camera, tilted 270° about X so that local +Y turns back toward the
 * camera. It does this in Awake, and again each frame when _isUpdate is set.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	public	Camera		_camera;
	public	bool		_isUpdate;
	
	private	Quaternion	_adjustEuler = Quaternion.Euler(270,0,0);

	protected virtual void Awake()
	{
		if (_camera == null) {
			_camera = Camera.main;
		}
		transform.rotation = _camera.transform.rotation * _adjustEuler;
	}

	protected virtual void Update()
	{
		if (!_isUpdate) return;
		transform.rotation = _camera.transform.rotation * _adjustEuler;
	}
}
