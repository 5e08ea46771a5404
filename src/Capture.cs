/*
 * Writes one numbered screenshot per frame into a fixed folder, with game time stepped at 30
 * frames per second.
 */
using UnityEngine;

public class Capture : MonoBehaviour
{
    private string folder = "D:/screenshots";

      private int frameRate = 30;


    void Start() 
    {
        Time.captureFramerate = frameRate;
    }

    void Update() 
    {
        ScreenCapture.CaptureScreenshot(string.Format("{0}/{1:D04} shot.jpg", folder, Time.frameCount));
    }
}
