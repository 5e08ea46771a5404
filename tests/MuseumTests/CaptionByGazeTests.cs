/*
 * Checks the gaze-driven caption by turning the player's camera and stepping frames.
 * OpenLezantaOnLooking_RayCast_Extension shows the zoom crosshair while a stamp is looked at, and
 * after enough frames it opens that stamp's preferred template, or the shared CanvasUI-Template
 * when none is set. Looking away closes the caption and hides the crosshair.
 */
using UnityEngine;
using Xunit;

/// <summary>The caption opens after 2 s of gaze on a stamp.</summary>
public class CaptionByGazeTests : SceneTest
{
    [Fact]
    public void GazeOpensThePreferredOrDefaultTemplateAndLookingAwayClosesIt()
    {
        Camera camera = null;
        GameObject zoom = null, preferred = null, fallback = null;
        Load(() =>
        {
            var player = Make("Player");
            camera = MakeCamera(player);
            var config = MakeConfiguration(player);
            MakeCrosshair("Crosshair");
            zoom = MakeCrosshair("CrosshairZoom");
            preferred = Make("CanvasUI-Template_Type_[1-0-2-Desc]", active: false);
            fallback = Make("CanvasUI-Template", Make("CanvasUI"), active: false);
            foreach (GameObject template in new[] { preferred, fallback })
            {
                template.AddComponent<Animation>();
                template.AddComponent<CanvasUILoadContent>().exhibitName = "Player";
            }
            // Stamp 001 sits ahead at 0 degrees and gets the preferred template; stamp 002 sits to
            // the side at 90 degrees with none, and the wall behind is what 180 faces.
            foreach (var (name, position) in new[] { ("EnotitaA-Stamp001", new Vector3(0, 0, 5)), ("EnotitaB-Stamp002", new Vector3(5, 0, 0)) })
            {
                var content = MakeTarget("StampContent", position, "Stamp", Make(name)).AddComponent<ContentAssignment>();
                content.ConfigurationAndParameters = config.gameObject;
                content.GR_Preferred_UI_template = name.EndsWith("1") ? preferred : null;
            }
            MakeTarget("Wall", new Vector3(0, 0, -5));
            player.AddComponent<OpenLezantaOnLooking_RayCast_Extension>();
        });

        // 50 frames of gaze show the zoom crosshair but not the caption; 51 more, 101 in all, open
        // it.
        Engine.Run(50);
        Assert.True(Shown(zoom));
        Assert.False(preferred.activeSelf);
        Engine.Run(51);
        Assert.True(preferred.activeSelf);
        Assert.Equal("EnotitaA-Stamp001", preferred.GetComponent<CanvasUILoadContent>().stampName);
        Assert.Equal("LezantaOpening-01", preferred.GetComponent<Animation>().lastPlayed);
        // Opening the caption unlocks the cursor.
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        Face(camera, 180);
        Engine.Run();
        Assert.False(preferred.activeSelf);
        Assert.False(Shown(zoom));

        // A stamp without a preferred template opens the shared one.
        Face(camera, 90);
        // 101 frames after turning to the second stamp open the fallback with that stamp's name.
        Engine.Run(101);
        Assert.True(fallback.activeSelf);
        Assert.Equal("EnotitaB-Stamp002", fallback.GetComponent<CanvasUILoadContent>().stampName);
    }
}
