/*
 * Keeps a camera-facing quad _distans units straight ahead of the camera. It is placed once in
 * Awake, and every frame when _isUpdate is set.
 */
using UnityEngine;

public class BillboardScreenFilter : Billboard
{
	public	float		_distans = 1.0f;

	protected override void Awake()
	{
		base.Awake();
		transform.position = _camera.transform.position + _camera.transform.forward.normalized * _distans;
	}
	
	protected override void Update()
	{
		if (!_isUpdate) return;
		transform.position = _camera.transform.position + _camera.transform.forward.normalized * _distans;
		base.Update();
	}
}
