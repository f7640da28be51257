using UnityEngine;

/// <summary>
/// Shared data for floor tiles: each subclass sets its kind and height in Awake. The player reads
/// the height to know how high to land.
/// </summary>
public class StepBase : MonoBehaviour {
	public enum	TYPE {
		STEP,
		HOLE,
		HURDLE
	}

	protected	TYPE	_type;
	protected	float	_height;

	//================================
	public	TYPE	type {
		get{
			return	_type;
		}
	}

	public	float	height {
		get{
			return	_height;
		}
	}

	//================================
	protected	void	SetType( TYPE type ) {
		_type = type;
	}

	/// <summary>
	/// Called by name through iTween's oncomplete in floorManager.removeFloor, so a tile is
	/// destroyed once its tilt-away rotation ends.
	/// </summary>
	void	Remove() {
		Destroy( gameObject );
	}
}
