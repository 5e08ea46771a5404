/*
 * Builds a scene with one object for each of five motion scripts and runs ten frames to check the
 * angles they reach. It then runs a hundred single frames to record the highest and lowest height
 * of the floating object.
 */
using UnityEngine;
using Xunit;

/// <summary>Exhibits and the sun turning, objects floating up and down.</summary>
public class AmbientMotionTests : SceneTest
{
    [Fact]
    public void ObjectsTurnAndFloatEachFrame()
    {
        GameObject exhibit = null, exhibitR = null, turning = null, sun = null, floating = null;
        Load(() =>
        {
            exhibit = Make("Exhibit");
            exhibit.AddComponent<RotateExhibit>();
            exhibitR = Make("ExhibitR");
            exhibitR.AddComponent<RotateExhibitR>();
            turning = Make("Turning");
            Set(turning.AddComponent<RotateObject>(), "rotateZ", 2f);
            sun = Make("Sun");
            sun.AddComponent<SunRotate>();
            floating = Make("Floating");
            floating.transform.position = new Vector3(0, 3, 0);
            Set(floating.AddComponent<MoveObjectUpAndDown>(), "moveY", 1f);
        });

        // The angles below are checked after these ten frames: exhibitR's 350 is a turn of minus
        // 10 degrees given in the 0 to 360 range, and the turning object's 20 is its rotateZ of 2
        // taken ten times.
        Engine.Run(10);

        Assert.Equal(10f, exhibit.transform.eulerAngles.y, 3);
        Assert.Equal(350f, exhibitR.transform.eulerAngles.y, 3);
        Assert.Equal(20f, turning.transform.eulerAngles.z, 3);
        Assert.Equal(0.1f, sun.transform.eulerAngles.x, 3);
        Assert.Equal(0.1f, sun.transform.eulerAngles.z, 3);

        float highest = float.MinValue, lowest = float.MaxValue;
        // By the steps of 0.05 in the comment below, rising from 3 to 4 takes 20 frames and
        // falling from 4 to below 2 takes more than 40, so a hundred frames reach both ends. The
        // bound of 4.051 leaves room for one step past the top.
        for (int i = 0; i < 100; i++)
        {
            Engine.Run();
            highest = System.Math.Max(highest, floating.transform.position.y);
            lowest = System.Math.Min(lowest, floating.transform.position.y);
        }
        // Steps of moveY / 20 up to start + moveY, then down below start - moveY.
        Assert.InRange(highest, 3.999f, 4.051f);
        Assert.InRange(lowest, 1.949f, 2f);
    }
}
