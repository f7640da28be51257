using UnityEngine;

public class Hurdle : StepBase {
	// Use this for initialization
	void Awake () {
		SetType( TYPE.HURDLE );
		_height = 2;
	}
}
