/*
 * Exercises three stamp scripts on stamps built the same way: a tagged box with an Interactions
 * child holding an animated CanvasUI with a hidden Magnifier, plus hidden Canvas2 and CanvasZoom.
 * One test clicks inside a trigger and reads the caption animation. Another walks in and out of a
 * trigger and checks the canvases and the cursor. The last aims the camera's gaze at a solid stamp
 * and clicks with each button.
 */
using UnityEngine;
using Xunit;

/// <summary>The first versions of the stamp interactions.</summary>
public class StampInteractionTests : SceneTest
{
    /// <summary>
    /// The trigger flag decides whether the stamp is walked into or hit by the gaze; CanvasUI must
    /// exist before Magnifier, because Magnifier's parent is looked up by name under Interactions.
    /// </summary>
    static GameObject MakeStamp(string name, Vector3 position, bool trigger)
    {
        var stamp = MakeTarget(name, position, "Stamp", trigger: trigger);
        var interactions = Make("Interactions", stamp);
        Make("CanvasUI", interactions).AddComponent<Animation>();
        Make("Magnifier", interactions.transform.Find("CanvasUI").gameObject, active: false);
        foreach (string canvas in new[] { "Canvas2", "CanvasZoom" }) Make(canvas, interactions, active: false);
        return stamp;
    }

    [Fact]
    public void ClicksInsideAStampsTriggerOpenAndCloseItsCaption()
    {
        GameObject visitor = null, stamp = null;
        Load(() =>
        {
            // Its body and its character controller stay in the trigger together.
            visitor = MakeTarget("Visitor", new Vector3(0, 0, -10));
            visitor.AddComponent<CharacterController>();
            stamp = MakeStamp("Stamp001", Vector3.zero, trigger: true);
            stamp.AddComponent<StampClick>();
        });
        var caption = stamp.transform.Find("Interactions/CanvasUI").GetComponent<Animation>();

        // Moving onto the stamp and running one frame puts the visitor inside the trigger before
        // any click, so the clicks count as clicks inside it.
        visitor.transform.position = Vector3.zero;
        Engine.Run();
        Click();
        Assert.Equal("LezantaOpening-01", caption.lastPlayed);
        Click();
        Assert.Equal("LezantaClosing-01", caption.lastPlayed);
        // After a third click, leaving the trigger must still leave the closing animation as the
        // last one played.
        Click();
        visitor.transform.position = new Vector3(0, 0, -10);
        Engine.Run();
        Assert.Equal("LezantaClosing-01", caption.lastPlayed);
    }

    [Fact]
    public void EnteringAStampShowsItsCanvasesAndFreesTheCursorLeavingHidesThem()
    {
        GameObject visitor = null, stamp = null;
        Load(() =>
        {
            visitor = MakeTarget("Visitor", new Vector3(0, 0, -10));
            stamp = MakeStamp("Stamp002", Vector3.zero, trigger: true);
            stamp.AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(4, 4) { name = "stamp002" };
            stamp.AddComponent<UserTriggersStamp_v01>();
        });
        // The cursor starts locked and hidden, as when walking, so the test can see the script
        // free it on entering and hide it again on leaving.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        visitor.transform.position = Vector3.zero;
        Engine.Run();
        Assert.True(stamp.transform.Find("Interactions/CanvasUI/Magnifier").gameObject.activeSelf);
        Assert.True(stamp.transform.Find("Interactions/Canvas2").gameObject.activeSelf);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        visitor.transform.position = new Vector3(0, 0, -10);
        Engine.Run();
        Assert.False(stamp.transform.Find("Interactions/Canvas2").gameObject.activeSelf);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void PointingAtAStampLeftClickZoomsWithTheMainCameraRightClickCloses()
    {
        GameObject stamp = null, mainCamera = null, fps = null;
        Load(() =>
        {
            // MakeCamera gives a MainCamera-tagged camera at the origin looking along z, so the
            // stamp at z=5 lies in its gaze; the main camera and FPS objects are the ones the left
            // click is expected to switch.
            MakeCamera(Make("Rig"));
            mainCamera = Make(Parameters.MainCameraName);
            fps = Make(Parameters.FPSName);
            stamp = MakeStamp("Stamp003", new Vector3(0, 0, 5), trigger: false);
            stamp.AddComponent<UserPointsStamp_v01>();
            Make("Pointer").AddComponent<RayCast_v01>();
        });

        Click();
        Assert.True(stamp.transform.Find("Interactions/CanvasZoom").gameObject.activeSelf);
        Assert.True(stamp.transform.Find("Interactions/Canvas2").gameObject.activeSelf);
        Assert.True(mainCamera.activeSelf);
        Assert.False(fps.activeSelf);

        Click(1);
        Assert.False(stamp.transform.Find("Interactions/CanvasZoom").gameObject.activeSelf);
        Assert.False(stamp.transform.Find("Interactions/Canvas2").gameObject.activeSelf);
    }
}
