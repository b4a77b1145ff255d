/*
 * Saves numbered PNG screenshots under _screenshots, using a static counter shared by all calls.
 */
using UnityEngine;

public class ScreenShots : MonoBehaviour {

    static int screenshotCaptured = 0;

	public static void CaptureScreenShot()
    {
		Application.CaptureScreenshot("_screenshots/xxx"+screenshotCaptured+".png") ;
        screenshotCaptured++;
    }
}
