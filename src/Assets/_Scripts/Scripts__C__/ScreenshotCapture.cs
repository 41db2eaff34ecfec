/*
 * While enabled, saves a PNG every frame the P key is held, into a folder that did not exist when
 * the scene started.
 */
using UnityEngine;
using System.IO;

public class ScreenshotCapture : MonoBehaviour {
	public bool screenshotsEnabled = false;
	public int sizeMultiplier = 1;
	public int framerate = 30;

	public string folder = "ScreenshotMovieOutput";
	private string realFolder = string.Empty;

	void Start() {
		if (screenshotsEnabled) {
			realFolder = folder;
			int i = 1;
			// Example: if "ScreenshotMovieOutput" exists, this tries "ScreenshotMovieOutput1",
			// then "ScreenshotMovieOutput2", until a name is free.
			while(Directory.Exists(realFolder))
			{
				realFolder = folder+i;
				i++;
			}
			Directory.CreateDirectory(realFolder);
		}
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKey(KeyCode.P) && screenshotsEnabled) {
			// Frame 42 gives "shot 0042.png", so the files sort in frame order; sizeMultiplier
			// scales the saved resolution.
			string filePath = string.Format("{0}/shot {1:D04}.png", realFolder, Time.frameCount);
			Application.CaptureScreenshot(filePath, sizeMultiplier);
		}
	}
}
