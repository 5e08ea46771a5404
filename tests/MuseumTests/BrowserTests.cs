/*
 * Checks which addresses the museum asks the browser to open, by counting Open new tab and Open
 * URL lines in the shared Log. Each fact furnishes a room through BuildRoom: a player with a
 * camera, a wall 5 units behind it, and the objects under test. The facts then drive gaze with
 * Face and frame counts, or use a Click.
 */
using UnityEngine;
using UnityEngine.Video;
using Xunit;

/// <summary>What opens in a new browser tab, through the browser's stand-in.</summary>
public class BrowserTests : SceneTest
{
    Camera camera;
    GameObject player;

    /// <summary>
    /// furnish runs inside the same Load call, so its objects join the same scene as the player and
    /// the wall.
    /// </summary>
    void BuildRoom(System.Action furnish)
    {
        Load(() =>
        {
            player = Make("Player");
            camera = MakeCamera(player);
            MakeTarget("Wall", new Vector3(0, 0, -5));
            furnish();
        });
    }

    /// <summary>
    /// Counts lines equal to line, because removing each occurrence together with its newline
    /// shortens the split by one. For example, the log a, X, X (each line ending in a newline)
    /// splits into 4 parts, and 2 parts after removal, giving 2. A match on a final line with no
    /// newline is not counted.
    /// </summary>
    int Count(string line) => Log.Split('\n').Length - Log.Replace(line + "\n", "").Split('\n').Length;

    [Fact]
    public void GazeOnACatalogueHelperOpensItsCatalogueOnceUntilTheGazeLeaves()
    {
        OpenCatalogOnLookingCatalogHelper catalogs = null;
        BuildRoom(() =>
        {
            catalogs = player.AddComponent<OpenCatalogOnLookingCatalogHelper>();
            catalogs.enableCatalogHelpers = true;
            catalogs.CatalogHelpers = Make("CatalogHelpers");
            catalogs.CrosshairCatalog = MakeCrosshair("CrosshairCatalog");
            MakeTarget("07", new Vector3(0, 0, 5), "CatalogHelpers", catalogs.CatalogHelpers).AddComponent<AssignCatalogToCatalogHelpers>();
        });
        Engine.Run();
        catalogs.loadAllCatalogHelpers("en");
        // After 99 frames the crosshair shows, but nothing has opened; 200 more frames open it
        // exactly once.
        Engine.Run(99);
        Assert.True(Shown(catalogs.CrosshairCatalog));
        Assert.Equal(0, Count("Open new tab: ../en_stamps.html#stamp07"));
        Engine.Run(200);
        Assert.Equal(1, Count("Open new tab: ../en_stamps.html#stamp07"));

        // Looking away and back resets it, so 101 further frames open it a second time.
        Face(camera, 180);
        Engine.Run();
        Face(camera, 0);
        Engine.Run(101);
        Assert.Equal(2, Count("Open new tab: ../en_stamps.html#stamp07"));
    }

    [Fact]
    public void GazeOnAVideoOpensItsUrlAfterTwoSecondsAndAgainEveryFour()
    {
        BuildRoom(() =>
        {
            player.AddComponent<OpenVideoInTabByLooking>();
            var video = MakeTarget("Video", new Vector3(0, 0, 5), "Video");
            Make("video", video).AddComponent<VideoPlayer>().url = "https://videos.example/harbour.mp4";
        });
        // Glances do not add up.
        Engine.Run(75);
        // 75 frames of gaze, a look away, then 50 frames make 125 in all, but nothing opens
        // because the count restarts.
        Face(camera, 180);
        Engine.Run();
        Face(camera, 0);
        Engine.Run(50);
        Assert.Equal(0, Count("Open new tab: https://videos.example/harbour.mp4"));
        // 51 more frames make 101 in a row and open the URL once; 195 more keep the count at 1,
        // and 7 more, 303 in a row, open it again.
        Engine.Run(51);
        Assert.Equal(1, Count("Open new tab: https://videos.example/harbour.mp4"));
        Engine.Run(195);
        Assert.Equal(1, Count("Open new tab: https://videos.example/harbour.mp4"));
        Engine.Run(7);
        Assert.Equal(2, Count("Open new tab: https://videos.example/harbour.mp4"));
    }

    [Fact]
    public void AClickOnAWorldSpaceButtonOpensTheFlaggedProjectsAndLogsIt()
    {
        BuildRoom(() =>
        {
            MakeVisitor(player, MakeConfiguration(player));
            var links = MakeTarget("ProjectsButton", new Vector3(0, 0, 5), "WorldSpaceButtons").AddComponent<OpenProjectsLinks>();
            // Set writes the two project flags by name; the flagged projects are expected to open
            // in this order.
            Set(links, "holograms", true);
            Set(links, "quaraNor", true);
        });
        Engine.Run();
        Click();

        // Carriage returns are stripped so the two consecutive lines match whatever line ending
        // the log uses.
        Assert.Contains("Open new tab: https://project-one.example/\nOpen new tab: https://project-two.example/\n", Log.Replace("\r", ""));
        Assert.DoesNotContain("https://_", Log);
        Assert.Contains("LOG| Description: Clicked to open project website: ProjectsButton", string.Join("\n", ActionsLogs.getLogs().ToArray()));
    }

    [Fact]
    public void LoadUrlOpensTheUrl()
    {
        SceneAndURLLoader loader = null;
        BuildRoom(() =>
        {
            loader = Make("Loader").AddComponent<SceneAndURLLoader>();
            Make("PauseMenu", loader.gameObject).AddComponent<PauseMenu>();
        });
        // LoadURL is called straight away, with no frame run, and logs the address at once.
        loader.LoadURL("https://museum.example/about");
        Assert.Contains("Open URL: https://museum.example/about", Log);
    }
}
