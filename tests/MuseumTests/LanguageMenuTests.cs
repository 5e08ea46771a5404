/*
 * Builds a desktop museum whose configuration starts with the language menu: the controller is
 * off, the alternate camera stands at its pose and the Greek content shows. A choice made through
 * LanguageSet is written to the configuration and to the static ScenesPersistentData. It also
 * swaps the content objects, opens the matching instructions and switches the information stand.
 * ShowInstructions.CloseInfo then hands control back, and the stored static values carry the
 * choice into a reloaded scene. A mobile build starts the mobile controller instead and turns
 * navigation assistance off.
 */
using UnityEngine;
using Xunit;

/// <summary>The desktop language menu.</summary>
public class LanguageMenuTests : SceneTest
{
    ConfigurationAndParameters config;
    LanguageSet languageSet;
    ShowInstructions instructions;
    GameObject controller, mobileController, altCamera, menu, stand, navigationPoint;

    void BuildMuseum(bool isMobile = false)
    {
        Load(() =>
        {
            controller = Make("FPSController");
            // This pose is copied by the alternate camera and, on mobile, by the mobile
            // controller.
            controller.transform.position = new Vector3(2, 1, 5);
            controller.transform.rotation = Quaternion.Euler(0, 90, 0);
            mobileController = Make("MobileController", active: false);
            altCamera = Make("AltCamera", active: false);
            menu = Make("MenuUI");
            var canvasInstructions = Make("CanvasInstructions");
            // All four instruction panels start hidden, and only the chosen language's panels are
            // opened.
            foreach (string name in new[] { "InstructionsStandardEN", "InstructionsStandardGR", "InstructionsNavigationAssistanceΕΝ", "InstructionsNavigationAssistanceGR" })
                Make(name, canvasInstructions, active: false);
            var configuration = Make("quaraNor_configuration-and-parameters");
            config = configuration.AddComponent<ConfigurationAndParameters>();
            config.User_Controller = controller;
            config.Mobile_User_Controller = mobileController;
            config.Alt_Camera = altCamera;
            config.UI_InitialMenu = menu;
            config.UI_UserInstructions = canvasInstructions;
            config.isDesktop = true;
            config.NavigationAssistance = true;
            // Only isMobile comes from the argument, while the desktop and assistance flags are
            // always on at build time.
            config.isMobile = isMobile;
            configuration.AddComponent<HandleNavigationAssistanceObjects>();
            languageSet = configuration.AddComponent<LanguageSet>();
            foreach (string name in new[] { "EntranceGR", "EntranceEN", "EnotitesDescriptionGR", "EnotitesDescriptionEN", "VideoGR", "VideoEN" })
                Set(languageSet, name, Make(name, active: false));
            instructions = canvasInstructions.AddComponent<ShowInstructions>();
            instructions.ConfigurationAndParameters = configuration;
            // The stand starts on its Greek child, and the choice switches which child is active.
            stand = Make("InformationStand", tag: "InformationStand");
            Make("EN", stand, active: false);
            Make("GR", stand);
            stand.AddComponent<InformationStandLanguageLoadContent>().ConfigurationAndParameters = configuration;
            // The point is tagged so that HandleNavigationAssistanceObjects can show or hide it.
            navigationPoint = Make("Point", tag: "NavigationAssistancePoints");
        });
        Engine.Run();
    }

    [Fact]
    public void EnglishChoiceShowsEnglishInstructionsAndCloseHandsBackTheController()
    {
        BuildMuseum();
        Assert.False(controller.activeSelf);
        Assert.True(altCamera.activeSelf);
        // The alternate camera stands where the controller was when the menu opened.
        Assert.Equal(controller.transform.position, altCamera.transform.position);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(GameObject.Find("EntranceGR") && GameObject.Find("EnotitesDescriptionGR") && GameObject.Find("VideoGR"));
        Assert.True(navigationPoint.activeSelf);

        languageSet.EnglishButton();

        Assert.True(config.LanguageEN && !config.LanguageGR);
        // The choice is also kept in ScenesPersistentData, which is what the reloaded scene below
        // reads.
        Assert.True(ScenesPersistentData.languageEN && !ScenesPersistentData.languageGR);
        Assert.True(GameObject.Find("EntranceEN") && GameObject.Find("EnotitesDescriptionEN") && GameObject.Find("VideoEN"));
        Assert.False(GameObject.Find("EntranceGR") || GameObject.Find("EnotitesDescriptionGR") || GameObject.Find("VideoGR"));
        Assert.True(instructions.transform.Find("InstructionsStandardEN").gameObject.activeSelf);
        Assert.True(instructions.transform.Find("InstructionsNavigationAssistanceΕΝ").gameObject.activeSelf);
        Assert.False(instructions.transform.Find("InstructionsStandardGR").gameObject.activeSelf);
        Assert.False(menu.activeSelf);
        Assert.True(stand.transform.Find("EN").gameObject.activeSelf);
        Assert.False(stand.transform.Find("GR").gameObject.activeSelf);

        instructions.CloseInfo();

        Assert.False(instructions.transform.Find("InstructionsStandardEN").gameObject.activeSelf);
        Assert.False(altCamera.activeSelf);
        Assert.True(controller.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // The cleared flag is why the reloaded scene skips the menu.
        Assert.False(ScenesPersistentData.showInitialMenu);

        // The next scene starts without the menu, in the stored language.
        Engine.LoadScene(0);
        Engine.Run();
        Assert.False(menu.activeSelf);
        Assert.True(config.LanguageEN && !config.LanguageGR);
        Assert.True(stand.transform.Find("EN").gameObject.activeSelf);
    }

    [Fact]
    public void GreekChoiceWithoutNavigationAssistanceShowsOnlyTheStandardGreekInstructions()
    {
        BuildMuseum();
        // Assistance is turned off after the build but before the choice, so only the standard
        // Greek panel opens.
        config.NavigationAssistance = false;
        languageSet.GreekButton();

        Assert.True(config.LanguageGR && ScenesPersistentData.languageGR);
        Assert.True(instructions.transform.Find("InstructionsStandardGR").gameObject.activeSelf);
        Assert.False(instructions.transform.Find("InstructionsNavigationAssistanceGR").gameObject.activeSelf);
        Assert.True(stand.transform.Find("GR").gameObject.activeSelf);
    }

    [Fact]
    public void MobileStartsTheMobileControllerAtTheDesktopPositionWithoutNavigationAssistance()
    {
        BuildMuseum(isMobile: true);

        Assert.True(mobileController.activeSelf);
        // The mobile controller starts at the desktop controller's position.
        Assert.Equal(new Vector3(2, 1, 5), mobileController.transform.position);
        Assert.False(config.NavigationAssistance);
        // A mobile build turns assistance off and hides the tagged points.
        Assert.False(navigationPoint.activeSelf);
        Assert.True(ScenesPersistentData.isMobile);
        // The points can still be shown again directly.
        config.GetComponent<HandleNavigationAssistanceObjects>().showNavigationAssistancePoints(true);
        Assert.True(navigationPoint.activeSelf);
    }
}
