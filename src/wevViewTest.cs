using UnityEngine;

public class wevViewTest : MonoBehaviour {
	private	WebViewObject		_webview;
	private	string				_adMyAppUrl = "http://ads.example/ad/my_app";
	
	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
