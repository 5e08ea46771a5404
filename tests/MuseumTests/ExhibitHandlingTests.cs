/*
 * Drives exhibit handling through simulated input. Holding the right mouse button with Mouse X
 * turns the exhibit, disables the first-person controller and swaps the high-polygon copy for the
 * low-poly model until release. Scroll scales the exhibit, and automatic rotation on looking turns
 * it without input. Separate tests check HighlightObject's highlighted and shaded states on one
 * renderer, and the scroll limits of UIZoomImage_v01.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

/// <summary>Rotating, zooming and shading an exhibit, and zooming a UI image.</summary>
public class ExhibitHandlingTests : SceneTest
{
    [Fact]
    public void RightMouseRotatesTheExhibitWithTheLowPolyModelMeanwhileAndScrollScalesIt()
    {
        GameObject player = null, exhibit = null, lowPoly = null, holder = null;
        ConfigurationAndParameters config = null;
        Load(() =>
        {
            player = Make("Player");
            player.AddComponent<CharacterController>();
            MakeCamera(player);
            config = MakeConfiguration(player);
            MakeVisitor(player, config);
            exhibit = MakeTarget("Exhibit01", new Vector3(0, 0, 3), "Exhibit");
            exhibit.AddComponent<ContentAssignment>().ConfigurationAndParameters = config.gameObject;
            exhibit.AddComponent<UserRotateExhibit>();
            exhibit.AddComponent<ZoomInOutModel>();
            var models = exhibit.AddComponent<DynamicLoadingHighFidelityModels>();
            lowPoly = Make("LowPoly", exhibit);
            holder = Make("ModelHolder", exhibit);
            Set(models, "XLP_model", lowPoly);
            Set(models, "objectTransform", holder.transform);
            Set(models, "prefab", Engine.Prefab(Make("HighPoly")));
            // Near is a trigger scaled 8 times around the exhibit, large enough that the player
            // starts inside it.
            var near = MakeTarget("Near", new Vector3(0, 0, 3), parent: exhibit, trigger: true);
            near.transform.localScale = new Vector3(8, 8, 8);
            near.AddComponent<DynamicLoadingHighFidelityOnCollision>();
        });

        // After one frame inside the trigger, a single high-poly copy sits under ModelHolder and
        // LowPoly is hidden.
        Engine.Run();
        Assert.False(lowPoly.activeSelf);
        Assert.Equal(1, holder.transform.childCount);

        Engine.SetAxis("Mouse X", 1);
        Engine.SetMouseButton(1, true);
        Engine.Run(5);
        // Five frames at Mouse X = 1 turn the exhibit from 0 to 359.5, half a degree in the
        // negative direction, or 0.1 a frame.
        Assert.Equal(359.5f, exhibit.transform.eulerAngles.y, 3);
        Assert.False(player.GetComponent<FirstPersonController>().enabled);
        Assert.True(lowPoly.activeSelf);
        Assert.Equal(0, holder.transform.childCount);

        Engine.SetMouseButton(1, false);
        // Twenty frames after release the controller is back and the high-poly copy is loaded
        // again.
        Engine.Run(20);
        Assert.True(player.GetComponent<FirstPersonController>().enabled);
        Assert.False(lowPoly.activeSelf);
        Assert.Equal(1, holder.transform.childCount);

        Engine.SetScroll(new Vector2(0, 1));
        Engine.Run();
        Engine.SetScroll(new Vector2(0, -1));
        Engine.Run();
        // One scroll step up and one down leave a scale of 0.99, not 1, so the two steps do not
        // cancel exactly.
        Assert.Equal(0.99f, exhibit.transform.localScale.x, 4);
        Engine.SetScroll(Vector2.zero);

        config.autoRotateExhibitsOnLooking = true;
        Engine.Run(10);
        // Ten frames of automatic rotation take 359.5 to 0.5, one degree in all, which is 0.1 a
        // frame the other way round from the mouse.
        Assert.Equal(0.5f, exhibit.transform.eulerAngles.y, 3);
        Assert.Contains("LOG| Description: Rotated exhibit: Exhibit01", string.Join("\n", ActionsLogs.getLogs().ToArray()));
    }

    [Fact]
    public void ShadowingTurnsTheHighlightOffAndTheExhibitGray()
    {
        HighlightObject highlight = null;
        Renderer renderer = null;
        Load(() =>
        {
            var exhibit = Make("Exhibit02");
            renderer = exhibit.AddComponent<MeshRenderer>();
            Make("Highlight", exhibit, active: false);
            highlight = exhibit.AddComponent<HighlightObject>();
            Set(highlight, "renderers", new System.Collections.Generic.List<Renderer> { renderer });
        });
        // Highlighting turns on green emission on each listed renderer.
        highlight.ToggleHighlight(true);
        Assert.True(renderer.material.IsKeywordEnabled("_EMISSION"));
        Assert.Equal(Color.green, renderer.material.GetColor("_EmissionColor"));

        // Shading undoes the emission and paints the material gray.
        highlight.shadowObject();
        Assert.False(renderer.material.IsKeywordEnabled("_EMISSION"));
        Assert.Equal(Color.gray, renderer.material.color);
    }

    [Fact]
    public void ScrollZoomsTheImageBetweenItsStartScaleAndTenTimesIt()
    {
        UIZoomImage_v01 image = null;
        Load(() => image = Make("ZoomImage").AddComponent<UIZoomImage_v01>());
        void Scroll(float y) => image.OnScroll(new PointerEventData(null) { scrollDelta = new Vector2(0, y) });

        // From scale 1, +50 gives 6, so each scroll unit adds 0.1; +100 would reach 16 but stops
        // at 10, and -200 stops at the starting scale 1.
        Scroll(50);
        Assert.Equal(new Vector3(6, 6, 6), image.transform.localScale);
        Scroll(100);
        Assert.Equal(new Vector3(10, 10, 10), image.transform.localScale);
        Scroll(-200);
        Assert.Equal(Vector3.one, image.transform.localScale);
    }
}
