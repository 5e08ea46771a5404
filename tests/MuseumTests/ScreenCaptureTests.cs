/*
 * Loads a Capture component in a temporary working directory and checks that it fixes the capture
 * frame rate at 30 and writes one numbered screenshot per frame, restoring the working directory
 * even if an assertion fails.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>A screenshot each frame at the capture frame rate.</summary>
public class ScreenCaptureTests : SceneTest
{
    [Fact]
    public void EachFrameWritesANumberedShot()
    {
        string saved = Directory.GetCurrentDirectory(), work = Directory.CreateTempSubdirectory().FullName;
        try
        {
            Directory.SetCurrentDirectory(work);
            Directory.CreateDirectory("D:/screenshots");
            Load(() => Make("Recorder").AddComponent<Capture>());
            Engine.Run(2);

            Assert.Equal(30, Time.captureFramerate);
            Assert.Equal(1f / 30, Time.deltaTime);
            Assert.True(File.Exists("D:/screenshots/0001 shot.jpg"));
            byte[] shot = File.ReadAllBytes("D:/screenshots/0002 shot.jpg");
            // 0xFF 0xD8 is the JPEG start-of-image marker, so the second shot must be real JPEG
            // data and not just a file with the right name.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, shot[..2]);
        }
        finally
        {
            Directory.SetCurrentDirectory(saved);
        }
    }
}
