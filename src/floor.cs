using UnityEngine;

public class floor : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void itweenComplete() {
	}
}
