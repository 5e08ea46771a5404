/*
 * Drives the museum's audio components through xunit facts on a WebTest base. Each fact builds a
 * scene inside Load, runs the engine, then steps frames with Engine.Run or RunUntil and checks
 * AudioSource state, clip names and the shared Log. The caption fact pairs CanvasUILoadContent
 * with AutoAssignAudioToStamp, so the clip follows the template's stamp name. The helper fact
 * builds the scene twice, with the enable flag off and then on. The section fact moves a visitor
 * into and out of a trigger to drive EnotitaEnterShowInfo and EnotitaPanelAudio.
 */
using UnityEngine;
using Xunit;

/// <summary>The audio of stamps, audio helpers and section panels, from the web.</summary>
public class AudioTests : WebTest
{
    [Fact]
    public void TheCaptionLoadsItsStampsDescriptionThatPlaysPausesResumesAndStops()
    {
        // Declared outside the Load lambda so the template built inside it can be reached once the
        // scene runs.
        GameObject caption = null;
        Load(() =>
        {
            var config = MakeConfiguration(Make("FPSController"), english: true);
            // Two stamps are made: 001, whose clip the test expects to load, and 999, whose
            // request ends in 404 Not Found further down.
            foreach (string stamp in new[] { "EnotitaA-Stamp001", "EnotitaA-Stamp999" })
                Make("StampContent", Make(stamp)).AddComponent<ContentAssignment>().ConfigurationAndParameters = config.gameObject;
            // The template starts inactive, and activating it later is what starts its loading.
            caption = Make("CanvasUI-Template", active: false);
            caption.AddComponent<AudioSource>();
            caption.AddComponent<CanvasUILoadContent>().stampName = "EnotitaA-Stamp001";
            caption.AddComponent<AutoAssignAudioToStamp>();
        });
        Engine.Run();
        var audio = caption.GetComponent<AutoAssignAudioToStamp>();
        var source = caption.GetComponent<AudioSource>();

        caption.SetActive(true);
        // Pressed before any frame has run since activation, so the clip is not there yet: the
        // press only logs, and the source stays silent.
        audio.playPausePressed();
        Assert.Contains("Not loaded audio yet!", Log);
        Assert.False(source.isPlaying);

        // The clip arrives after some frames; with english set on the configuration, stamp 001
        // yields a clip named 001-en.
        RunUntil(() => source.clip != null);
        Assert.Equal("001-en", source.clip.name);
        // Each press toggles between playing and paused.
        audio.playPausePressed();
        Assert.True(source.isPlaying);
        audio.playPausePressed();
        Assert.False(source.isPlaying);
        audio.playPausePressed();
        Assert.True(source.isPlaying);
        audio.stopAudioDescription();
        Assert.False(source.isPlaying);

        // Played to its end, it plays again.
        audio.playPausePressed();
        // Ten frames are enough for the clip to reach its end, so the source stops on its own and
        // the next press plays it again.
        Engine.Run(10);
        Assert.False(source.isPlaying);
        audio.playPausePressed();
        Assert.True(source.isPlaying);

        // A stamp whose audio is missing holds no clip, not the one before it, and the press plays nothing.
        audio.stopAudioDescription();
        // Deactivating the template, renaming its stamp and reactivating it makes the template
        // load the other stamp's audio.
        caption.SetActive(false);
        caption.GetComponent<CanvasUILoadContent>().stampName = "EnotitaA-Stamp999";
        caption.SetActive(true);
        // Waits for the failed request, then runs one more frame so the component can leave the
        // source without a clip.
        RunUntil(() => Log.Contains("404 Not Found"));
        Engine.Run();
        Assert.Null(source.clip);
        audio.playPausePressed();
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void AudioHelpersAreHiddenUnlessEnabledAndPlayWhileLookedAt()
    {
        Camera camera = null;
        PlayAudioOnLookingAudioHelper helpers = null;
        AudioSource helper = null;
        // A local function, so the scene can be built twice with the flag set differently; each
        // call reloads the whole scene and reassigns camera, helpers and helper.
        void Build(bool enabled) => Load(() =>
        {
            var player = Make("Player");
            camera = MakeCamera(player);
            helpers = player.AddComponent<PlayAudioOnLookingAudioHelper>();
            helpers.enableAudioHelpers = enabled;
            helpers.AudioHelpers = Make("AudioHelpers");
            helpers.CrosshairAudio = MakeCrosshair("CrosshairAudio");
            // The helper sits 5 units ahead on z and the wall 5 units behind, so turning the
            // camera between 0 and 180 switches which one it looks at.
            helper = MakeTarget("AudioHelper01", new Vector3(0, 0, 5), "AudioHelpers", helpers.AudioHelpers).AddComponent<AudioSource>();
            helper.gameObject.AddComponent<AssignAudioToAudioHelper>();
            MakeTarget("Wall", new Vector3(0, 0, -5));
        });
        Build(enabled: false);
        Engine.Run();
        Assert.False(helper.gameObject.activeSelf);

        Build(enabled: true);
        // Turned to the wall before the first frame, so the helper is not looked at while its clip
        // loads.
        Face(camera, 180);
        Engine.Run();
        // loadAllAudioHelpers takes a language code; with gr, the helper's clip is named after its
        // object plus -gr.
        helpers.loadAllAudioHelpers("gr");
        RunUntil(() => helper.clip != null);
        Assert.Equal("AudioHelper01-gr", helper.clip.name);

        Face(camera, 0);
        Engine.Run();
        Assert.True(helper.isPlaying);
        Assert.True(Shown(helpers.CrosshairAudio));
        Face(camera, 180);
        Engine.Run();
        Assert.False(helper.isPlaying);
        Assert.False(Shown(helpers.CrosshairAudio));
    }

    [Fact]
    public void ASectionsPanelOpensWithItsAudioOnEnteringAndClosesOnLeaving()
    {
        GameObject visitor = null, description = null;
        Animation panel = null;
        Load(() =>
        {
            visitor = MakeTarget("Visitor", new Vector3(0, 0, -10));
            // The entrance is a trigger at the origin, and the visitor starts 10 units away,
            // outside it.
            var section = MakeTarget("EnotitaA-Entrance", Vector3.zero, trigger: true);
            description = Make("CanvasEnotitaDescription", active: false);
            section.AddComponent<EnotitaEnterShowInfo>().CanvasEnotitaDescription = description;
            panel = Make("Panel", section).AddComponent<Animation>();
            panel.gameObject.AddComponent<AudioSource>();
            // audioTrack names the clip; the source plays it before the visitor enters anything.
            panel.gameObject.AddComponent<EnotitaPanelAudio>().audioTrack = "EnotitaA-Description";
        });
        var source = panel.GetComponent<AudioSource>();
        RunUntil(() => source.isPlaying);
        Assert.Equal("EnotitaA-Description", source.clip.name);

        // Moving into the trigger shows the description canvas and plays the open animation named
        // after the track.
        visitor.transform.position = Vector3.zero;
        Engine.Run();
        Assert.True(description.activeSelf);
        Assert.Equal("EnotitaA-DescriptionAnimationOpen", panel.lastPlayed);

        visitor.transform.position = new Vector3(0, 0, -10);
        Engine.Run();
        Assert.Equal("EnotitaA-DescriptionAnimationClose", panel.lastPlayed);
        Assert.False(source.isPlaying);

        // OnClick is called directly, with no frame run, and the close animation is already the
        // last one played.
        GameObject.Find("EnotitaA-Entrance").GetComponent<EnotitaEnterShowInfo>().OnClick();
        Assert.Equal("EnotitaDescriptionAnimationClose", panel.lastPlayed);
    }
}
