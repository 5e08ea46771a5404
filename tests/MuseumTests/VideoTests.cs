/*
 * Builds a room around a player whose camera at the origin looks along z: a video at z=5, a photo
 * at x=5, a wall at z=-5 and, on mobile only, an exhibit at x=-5 with a preferred caption
 * template. Face turns the camera to choose what the gaze meets. The tests then read titles,
 * crosshairs, playback, caption animations and the log, and the mobile tests count frames to get
 * past the gaze delays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>Videos and photo titles under the visitor's gaze.</summary>
public class VideoTests : SceneTest
{
    Camera camera;
    ConfigurationAndParameters config;
    RayCastFunctions visitor;
    GameObject shortInfo;

    /// <summary>
    /// Each showpiece points at the shared configuration and gets an English title of its name plus
    /// " in English", and only TitleEN is active, with a Text to fill.
    /// </summary>
    GameObject MakeShowpiece(string name, Vector3 position, string tag)
    {
        var showpiece = MakeTarget(name, position, tag);
        var content = showpiece.AddComponent<ContentAssignment>();
        content.ConfigurationAndParameters = config.gameObject;
        content.TitleEN = name + " in English";
        var titles = Make("Titles", showpiece);
        Make("TitleEN", titles).AddComponent<Text>();
        Make("TitleGR", titles, active: false);
        showpiece.AddComponent<ShowVideoImageTitle>();
        return showpiece;
    }

    void BuildRoom(bool mobile)
    {
        Load(() =>
        {
            var player = Make("Player");
            camera = MakeCamera(player);
            // On mobile a separate FPSController object becomes the user controller and the player
            // becomes the mobile controller, so the player keeps the camera and the ray cast in
            // both rooms.
            config = MakeConfiguration(mobile ? Make("FPSController") : player, english: true);
            if (mobile) config.Mobile_User_Controller = player;
            config.isMobile = mobile;
            visitor = MakeVisitor(player, config);
            MakeShowpiece("Harbour", new Vector3(0, 0, 5), "Video").AddComponent<VideoPlayer>();
            MakeShowpiece("Lighthouse", new Vector3(5, 0, 0), "PhotoExhibit");
            MakeTarget("Wall", new Vector3(0, 0, -5));
            if (!mobile) return;
            config.CanvasUITemplate = Example.CaptionTemplate("CanvasUI-Template");
            config.CanvasUITemplate.AddComponent<CanvasUILoadContent>();
            shortInfo = Example.CaptionTemplate("CanvasShortInfo");
            shortInfo.AddComponent<CanvasShortInfoLoadContent>().ConfigurationAndParameters = config.gameObject;
            MakeShowpiece("Statue", new Vector3(-5, 0, 0), "Exhibit").GetComponent<ContentAssignment>().EN_Preferred_UI_template = shortInfo;
            var caption = Make("CanvasUI", player);
            caption.AddComponent<AudioSource>();
            // Added but disabled, so its updates do not run during the tests.
            caption.AddComponent<AutoAssignAudioToStamp>().enabled = false;
        });
    }

    [Fact]
    public void ClickPlaysAndPausesAndGazeShowsTheTitleForAMoment()
    {
        BuildRoom(mobile: false);
        var video = GameObject.Find("Harbour");
        Engine.Run();
        Assert.Equal("Harbour in English", video.transform.Find("Titles/TitleEN").GetComponent<Text>().text);
        Assert.True(Shown(visitor.CrossHairVideo));

        Click();
        Assert.True(video.GetComponent<VideoPlayer>().isPlaying);
        Click();
        Assert.False(video.GetComponent<VideoPlayer>().isPlaying);

        Face(camera, 180);
        // Five frames after looking away the title is still shown and ten frames after it is
        // cleared, so it lingers for a moment.
        Engine.Run(5);
        Assert.Equal("Harbour in English", video.transform.Find("Titles/TitleEN").GetComponent<Text>().text);
        Engine.Run(5);
        Assert.Equal("", video.transform.Find("Titles/TitleEN").GetComponent<Text>().text);

        // In Greek the photo shows its Greek title.
        config.LanguageEN = false;
        Face(camera, 90);
        Engine.Run();
        Assert.True(GameObject.Find("Lighthouse").transform.Find("Titles/TitleGR").gameObject.activeSelf);
    }

    [Fact]
    public void OnMobileGazePlaysTheVideoAfterTwoSecondsAndPausesTwoSecondsAfterItLeaves()
    {
        BuildRoom(mobile: true);
        var player = GameObject.Find("Harbour").GetComponent<VideoPlayer>();
        // After 99 frames the video has not started and two more frames start it, so the gaze
        // delay ends between frames 99 and 101.
        Engine.Run(99);
        Assert.False(player.isPlaying);
        Engine.Run(2);
        Assert.True(player.isPlaying);

        Face(camera, 180);
        Engine.Run(99);
        Assert.True(player.isPlaying);
        Engine.Run(2);
        Assert.False(player.isPlaying);

        // Two seconds on the wall do not count for a glance at the video.
        Engine.Run(110);
        Face(camera, 0);
        Engine.Run(5);
        Assert.False(player.isPlaying);
    }

    [Fact]
    public void OnMobileGazeOpensTheOnlyPreferredTemplateOfAnExhibitAndTheXButtonClosesIt()
    {
        BuildRoom(mobile: true);
        Face(camera, 270);
        Engine.Run(101);
        Assert.True(shortInfo.activeSelf);
        Assert.Equal("LezantaOpening-01", shortInfo.GetComponent<Animation>().lastPlayed);
        Assert.Equal("Statue in English", shortInfo.transform.Find("Lezanta/Title").GetComponent<Text>().text);

        Face(camera, 180);
        // Setting Xbuttonclick acts as a press of the X button: the exit must be logged exactly
        // once, the player must stay active, the alternative camera must stay off, and no
        // exception may be logged.
        visitor.Xbuttonclick = true;
        Engine.Run(3);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Log, "Exit 2nd level"));
        Assert.True(visitor.gameObject.activeSelf);
        Assert.False(config.Alt_Camera.activeSelf);
        Assert.DoesNotContain("Exception", Log);
    }
}
