using UnityEngine;

public class Step : StepBase {
	// Use this for initialization
	void Awake () {
		SetType( TYPE.STEP );
		_height = 0.3f;
	}
}
