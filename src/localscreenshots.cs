/*
 * Saves a PNG screenshot named "Screenshot" plus the given text, so reusing the text reuses the
 * file name.
 */
using UnityEngine;

public class localscreenshots : MonoBehaviour {
	public void takeScreenshot(string contador)
	{
	 string fileName = "Screenshot" + contador +".png";
        ScreenCapture.CaptureScreenshot(fileName);		
	}
}
