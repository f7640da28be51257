using UnityEngine;

public class roller : MonoBehaviour {
	// Use this for initialization
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate( 0, -1, 0 );
	}
}
