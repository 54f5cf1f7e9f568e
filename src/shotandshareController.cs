using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Takes a screenshot once the frame is drawn and hands the file and a text to the device's share
/// sheet.
/// </summary>
public class shotandshareController : genericSingletonClass<shotandshareController>
{
    const string screenshotName = "share.png";

    public void ShareScreenshotWithText(string text)
    {
        StartCoroutine(TakeScreenshotAndShare(text));
    }

    IEnumerator TakeScreenshotAndShare(string text)
    {
        yield return new WaitForEndOfFrame();
        // A relative name is written to persistentDataPath on the device.
        ScreenCapture.CaptureScreenshot(screenshotName);
        string filePath = Path.Combine(Application.persistentDataPath, screenshotName);
        new NativeShare().AddFile(filePath).SetText(text).Share();
    }
}
