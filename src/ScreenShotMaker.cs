using UnityEngine;

public class ScreenShotMaker : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.S)) {
			// Names hold only minutes and seconds, so names repeat; the factor 4 enlarges the
			// image.
			Application.CaptureScreenshot (System.DateTime.Now.ToString ("mm-ss") + ".png", 4);
		}
	}
}
