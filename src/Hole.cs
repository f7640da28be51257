using UnityEngine;

public class Hole : StepBase {
	// Use this for initialization
	void Awake () {
		SetType( TYPE.HOLE );
	}
}
