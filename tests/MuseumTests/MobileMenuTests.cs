/*
 * Sets up a mobile build in which LanguageSet and LanguageSetMobileVersion share the configuration
 * object, together with catalog and audio helpers and the mobile instruction canvas. Each language
 * choice runs both handlers in one event, as the scene's button does. The helpers then take
 * targets for that language: the catalog helper builds a url from its name, and the audio helper
 * receives a clip over several frames. Closing the instructions hands over to the mobile
 * controller, whose Turn then rotates it half a turn.
 */
using UnityEngine;
using Xunit;

/// <summary>The mobile menu.</summary>
public class MobileMenuTests : WebTest
{
    [Fact]
    public void ALanguageButtonSwapsTheContentAndLoadsTheHelpersThenCloseStartsTheMobileController()
    {
        ConfigurationAndParameters config = null;
        LanguageSet languageSet = null;
        LanguageSetMobileVersion mobileMenu = null;
        ShowMobileInstructions instructions = null;
        GameObject catalogHelper = null, audioHelper = null, mobile = null;
        Load(() =>
        {
            var player = Make("FPSController");
            MakeCamera(player);
            config = MakeConfiguration(player);
            // The mobile controller comes from MakeConfiguration and gets its own camera below.
            mobile = config.Mobile_User_Controller;
            MakeCamera(mobile);
            config.isMobile = true;
            config.UI_InitialMenu = Make("MenuUI");
            mobile.AddComponent<RotateControllerForMobile>();
            var menu = config.gameObject;
            languageSet = menu.AddComponent<LanguageSet>();
            languageSet.isMobile = true;
            mobileMenu = menu.AddComponent<LanguageSetMobileVersion>();
            foreach (string name in new[] { "EntranceGR", "EntranceEN", "VideoGR", "VideoEN" })
                Set(mobileMenu, name, Make(name, active: false));
            foreach (string name in new[] { "EnotitesDescriptionGR", "EnotitesDescriptionEN", "VideoGR", "VideoEN", "EntranceGR", "EntranceEN" })
                Set(languageSet, name, Make(name + "Desktop", active: false));
            var catalogs = menu.AddComponent<OpenCatalogOnLookingCatalogHelper>();
            catalogs.enableCatalogHelpers = true;
            catalogs.CatalogHelpers = Make("CatalogHelpers");
            // The helper's name "07" becomes the "#stamp07" part of its url.
            catalogHelper = Make("07", catalogs.CatalogHelpers, tag: "CatalogHelpers");
            catalogHelper.AddComponent<AssignCatalogToCatalogHelpers>();
            var audios = menu.AddComponent<PlayAudioOnLookingAudioHelper>();
            audios.enableAudioHelpers = true;
            audios.AudioHelpers = Make("AudioHelpers");
            // The audio helper's name is the base of the clip name, "AudioHelper01-en" or "-gr".
            audioHelper = Make("AudioHelper01", audios.AudioHelpers, tag: "AudioHelpers");
            audioHelper.AddComponent<AudioSource>();
            audioHelper.AddComponent<AssignAudioToAudioHelper>();
            var canvas = Make("CanvasMobileInstructions");
            Make("MobileVersionInstructionsEN", canvas);
            Make("MobileVersionInstructionsGR", canvas);
            instructions = canvas.AddComponent<ShowMobileInstructions>();
            instructions.ConfigurationAndParameters = menu;
        });
        Engine.Run();
        Assert.True(GameObject.Find("EntranceGR") && GameObject.Find("VideoGR"));
        // The instruction panels are created active but are hidden after the first frame, until a
        // language is chosen.
        Assert.False(GameObject.Find("MobileVersionInstructionsEN"));

        // The button runs both menus' handlers, as its OnClick list does in the scene.
        Engine.SendEvent(() => { languageSet.EnglishButton(); mobileMenu.EnglishButton(); });
        Engine.Run();
        Assert.False(GameObject.Find("EntranceGR") || GameObject.Find("VideoGR"));
        Assert.True(GameObject.Find("EntranceEN") && GameObject.Find("VideoEN"));
        Assert.Equal("../en_stamps.html#stamp07", Get<string>(catalogHelper.GetComponent<AssignCatalogToCatalogHelpers>(), "url"));
        Assert.True(GameObject.Find("MobileVersionInstructionsEN"));
        // The clip arrives over several frames, so the test runs until it is set.
        RunUntil(() => audioHelper.GetComponent<AudioSource>().clip != null);
        Assert.Equal("AudioHelper01-en", audioHelper.GetComponent<AudioSource>().clip.name);

        // A second choice builds the url anew.
        Engine.SendEvent(() => { languageSet.GreekButton(); mobileMenu.GreekButton(); });
        Engine.Run();
        // After the Greek choice the url points to gr_stamps.html instead of en_stamps.html.
        Assert.Equal("../gr_stamps.html#stamp07", Get<string>(catalogHelper.GetComponent<AssignCatalogToCatalogHelpers>(), "url"));
        RunUntil(() => audioHelper.GetComponent<AudioSource>().clip.name == "AudioHelper01-gr");

        instructions.CloseInfo();
        // Closing hides both language panels and the alternate camera, and turns the mobile
        // controller on.
        Assert.False(GameObject.Find("MobileVersionInstructionsEN") || GameObject.Find("MobileVersionInstructionsGR"));
        Assert.False(config.Alt_Camera.activeSelf);
        Assert.True(mobile.activeSelf);

        mobile.GetComponent<RotateControllerForMobile>().Turn();
        // One Turn takes the controller's yaw from 0 to 180.
        Assert.Equal(180f, mobile.transform.eulerAngles.y, 3);
        Assert.DoesNotContain("Exception", Log);
    }
}
