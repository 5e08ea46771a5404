/*
 * Builds a room with a player, a configuration, a caption template and three stamp exhibits, then
 * checks what a click on an exhibit does: the exhibit is highlighted, the player is swapped for
 * the alternate camera and the caption is filled from the exhibit's ContentAssignment. BuildRoom
 * must run first in each test, because it fills the shared fields player, camera, config,
 * template, shortInfo and fadeIn that the assertions read. The English test follows one exhibit
 * from the click through the Info tab to closing. The Greek test turns the camera to reach the
 * exhibit without a url, and then the one with its own short-info template.
 */
using Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The caption of an exhibit opened by a click, its Info tab, and closing it.</summary>
public class ExhibitCaptionTests : SceneTest
{
    GameObject player, template, shortInfo, fadeIn;
    Camera camera;
    ConfigurationAndParameters config;

    ContentAssignment MakeExhibit(string stamp, Vector3 position, string url)
    {
        // The object name takes the stamp from index 14 on, so "EnotitaC-Stamp003" gives
        // StampContent003, the name the click log and GameObject.Find expect.
        var exhibit = MakeTarget("StampContent" + stamp.Substring(14), position, "Stamp", Make(stamp));
        Make("Highlight", exhibit, active: false);
        var renderer = exhibit.AddComponent<MeshRenderer>();
        Set(exhibit.AddComponent<HighlightObject>(), "renderers", new System.Collections.Generic.List<Renderer> { renderer });
        var content = exhibit.AddComponent<ContentAssignment>();
        // Every exhibit gets the same id, titles, image and tags; only stamp, position, url and,
        // for the third, the template differ.
        content.id = 3;
        content.ConfigurationAndParameters = config.gameObject;
        content.TitleEN = "The harbour";
        content.TitleGR = "Το λιμάνι";
        content.DescriptionEN = "Boats at dawn.";
        content.image = new Texture2D(8, 8) { name = "harbour" };
        // The NONE tag sits between two real ones, and the captions are expected to read " Art,
        // War" or " Τέχνη, Πόλεμος", so NONE must not show.
        content.tags = new[] { TagsGRDefault.Τέχνη, TagsGRDefault.NONE, TagsGRDefault.Πόλεμος };
        // The empty url given to the exhibit at x = 5 is what the Greek test relies on to see the
        // Info and Zoom buttons hidden.
        content.url = url;
        return content;
    }

    void BuildRoom(bool english)
    {
        Load(() =>
        {
            player = Make("Player");
            camera = MakeCamera(player);
            config = MakeConfiguration(player, english);
            MakeVisitor(player, config);
            fadeIn = Make("FadeIn");
            fadeIn.AddComponent<Animator>();
            // The template is kept in the configuration and in a field, so the tests read the same
            // caption that the click fills.
            template = config.CanvasUITemplate = Example.CaptionTemplate("CanvasUI-Template");
            template.AddComponent<CanvasUILoadContent>().ConfigurationAndParameters = config.gameObject;
            template.GetComponent<CanvasUILoadContent>().stampName = "EnotitaC-Stamp003";
            // The Info button needs FadeIn so that closing can play "FadeIn2" on its Animator.
            template.transform.Find("Lezanta/Button-Info").GetComponent<LoadImageInTab>().FadeIn = fadeIn;
            MakeExhibit("EnotitaC-Stamp003", new Vector3(0, 0, 5), "https://catalogue.example/item?id=3");
            MakeExhibit("EnotitaD-Stamp004", new Vector3(5, 0, 0), "");
            shortInfo = Example.CaptionTemplate("CanvasShortInfo");
            shortInfo.AddComponent<CanvasShortInfoLoadContent>().ConfigurationAndParameters = config.gameObject;
            // Only this exhibit, at x = -5, names a preferred template, and the Greek test expects
            // shortInfo rather than the standard caption to open for it.
            var preferred = MakeExhibit("EnotitaA-Stamp005", new Vector3(-5, 0, 0), "");
            preferred.EN_Preferred_UI_template = shortInfo;
        });
        Engine.Run();
    }

    /// <summary>
    /// Looks up a Text under the caption's "Lezanta" child; a wrong path makes Find return null and
    /// GetComponent throw.
    /// </summary>
    Text Part(GameObject caption, string path) => caption.transform.Find("Lezanta/" + path).GetComponent<Text>();

    [Fact]
    public void AClickOpensTheFilledCaptionInfoOpensTheTabAndCloseHandsBackTheController()
    {
        BuildRoom(english: true);
        // Before the click the zoom crosshair must be showing.
        Assert.True(Shown(GameObject.Find("CrosshairZoom")));
        Click();

        var exhibit = GameObject.Find("StampContent003");
        Assert.Contains("LOG| Description: Clicked on object. Object tagged: Stamp. Object name: StampContent003. ContentAssignment ID: 3", string.Join("\n", ActionsLogs.getLogs().ToArray()));
        Assert.True(exhibit.transform.Find("Highlight").gameObject.activeSelf);
        Assert.True(exhibit.GetComponent<Renderer>().material.IsKeywordEnabled("_EMISSION"));
        Assert.False(player.activeSelf);
        // The alternate camera takes over at this exact position while the player object is off
        // and the cursor is free.
        Assert.Equal(new Vector3(-0.03381209f, 0.8f, 0), config.Alt_Camera.transform.position);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(template.activeSelf);
        Assert.Equal("LezantaOpening-01", template.GetComponent<Animation>().lastPlayed);
        Assert.Equal("The harbour", Part(template, "Title").text);
        Assert.Equal("Boats at dawn.", Part(template, "Description/TextContainer/Description-Text").text);
        Assert.Equal(" Art, War", Part(template, "Tags-placeholder/TagsEN").text);
        Assert.Equal("harbour", template.transform.Find("Lezanta/Image").GetComponent<RawImage>().texture.name);
        // The name colour is expected to be RGB (155, 28, 32) scaled to 0..1.
        Assert.Equal(new Color(155f / 255f, 28f / 255f, 32f / 255f), Part(template, "Name").color);

        var info = template.transform.Find("Lezanta/Button-Info").GetComponent<LoadImageInTab>();
        info.InfoTab();
        // The catalogue url comes back with "&language=en" appended to its existing query.
        Assert.Contains("Open new tab: https://catalogue.example/item?id=3&language=en", Log);

        // Closing hands control back in one call: player on, alternate camera and caption off,
        // "FadeIn2" played and the exhibit shaded gray without emission.
        info.CloseLezanta();
        Assert.True(player.activeSelf);
        Assert.False(config.Alt_Camera.activeSelf);
        Assert.False(template.activeSelf);
        Assert.Equal("FadeIn2", fadeIn.GetComponent<Animator>().lastPlayed);
        Assert.False(exhibit.GetComponent<Renderer>().material.IsKeywordEnabled("_EMISSION"));
        Assert.Equal(Color.gray, exhibit.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void InGreekAnExhibitWithoutUrlHidesInfoAndZoomAndAPreferredShortInfoTemplateOpensInstead()
    {
        BuildRoom(english: false);
        // A yaw of 90 faces +x, the exhibit at x = 5 whose url is empty.
        Face(camera, 90);
        Engine.Run();
        Click();
        Assert.Equal(" Τέχνη, Πόλεμος", Part(template, "Tags-placeholder/TagsGR").text);
        Assert.Equal("Το λιμάνι", Part(template, "Title").text);
        Assert.False(template.transform.Find("Lezanta/Button-Info").gameObject.activeSelf);
        Assert.False(template.transform.Find("Lezanta/Button-Zoom").gameObject.activeSelf);

        // The caption is closed first, so the next click starts again from the walking player.
        template.transform.Find("Lezanta/Button-Info").GetComponent<LoadImageInTab>().CloseLezanta();
        // A yaw of 270 faces -x, the exhibit with the preferred template.
        Face(camera, 270);
        Engine.Run();
        Click();
        Assert.True(shortInfo.activeSelf);
        Assert.Equal("Το λιμάνι", Part(shortInfo, "Title").text);
        // The short-info canvas records which exhibit filled it.
        Assert.Equal("StampContent005", shortInfo.GetComponent<CanvasShortInfoLoadContent>().exhibitName);
    }
}
