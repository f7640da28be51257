using UnityEngine;

public class GuiTitle : MonoBehaviour {
	// Use this for initialization
	void Awake () {
	}
	void Start () {
	    Camera cam = Camera.mainCamera;
		Rect r = guiTexture.pixelInset;
		r.width = Screen.width * cam.rect.width;
		r.height = Screen.height * cam.rect.height;
		guiTexture.pixelInset = r;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
