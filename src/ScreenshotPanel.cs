/*
 * Saves a screenshot into a MetaLand folder under the user's Pictures folder when the screenshot
 * key is pressed, posts the saved path as timed info and flashes the cGroup graphic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotPanel : MonoBehaviour
{
    [SerializeField] private Graphic cGroup;
    [SerializeField] private KeyCode screenShotKeycode = KeyCode.F2;
    string SCREENSHOT_FOLDER = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures) + "/MetaLand/";

    Coroutine flashCoroutine;
    private const float FLASH_DURATION = 0.2f;

    private void Update()
    {
        if (Input.GetKeyDown(screenShotKeycode))
        {
            try
            {
                if (!Directory.Exists(SCREENSHOT_FOLDER))
                {
                    Directory.CreateDirectory(SCREENSHOT_FOLDER);
                }
            }
            catch (IOException ex)
            {
                Console.WriteLine(ex.Message);
            }
            string date = "ExampleWorld " + DateTime.Now.ToString("dd_MM_yyyy HH_mm_ss");
            ScreenCapture.CaptureScreenshot(SCREENSHOT_FOLDER + date + ".png");
            GameEvents.Fire_onTimedInfo("Screenshot saved to the \"" + SCREENSHOT_FOLDER + date + ".png\" location.", 3f);

            if (flashCoroutine != null) { StopCoroutine(flashCoroutine); }
            flashCoroutine = StartCoroutine(ShotFlashCR());
        }
    }

    private IEnumerator ShotFlashCR()
    {
        // Waiting one frame keeps the flash out of the image, since
        // ScreenCapture.CaptureScreenshot captures at the end of the frame it was called in.
        yield return null;
        cGroup.enabled = true;
        var cachedColor = cGroup.color;

        // i grows by deltaTime/0.2 per frame, so the loop lasts about 0.2 s; PingPong(i, 0.5)
        // rises to alpha 0.5 at the midpoint and falls back, e.g. i = 0.25 and i = 0.75 both give
        // 0.25.
        for (float i = 0; i < 1; i += Time.deltaTime / FLASH_DURATION)
        {
            cachedColor.a = Mathf.PingPong(i, 0.5f);
            cGroup.color = cachedColor;
            yield return null;
        }
        cGroup.enabled = false;
    }
}
