/*
 * Builds a small museum through BuildMuseum: a configuration object holding the language flags,
 * three hidden typed templates under Templates, the shared CanvasUI-Template and two stamps. Facts
 * check which templates AssignTemplatesToStampsSettings gives each stamp and how a stamp picks
 * among them by language. They also check what InitializeStampInfoLezanta and PreLoadAudio do with
 * the shared template. Fields keep the built objects so facts can reach them after Load.
 */
using UnityEngine;
using Xunit;

/// <summary>The caption templates of each stamp.</summary>
public class CaptionTemplateTests : SceneTest
{
    GameObject configuration, templates, canvasUI, stamps;
    ConfigurationAndParameters config;
    ContentAssignment first, second;

    /// <summary>
    /// english sets exactly one of LanguageEN and LanguageGR; the default builds a Greek museum.
    /// </summary>
    void BuildMuseum(bool english = false)
    {
        Load(() =>
        {
            configuration = Make("quaraNor_configuration-and-parameters");
            config = configuration.AddComponent<ConfigurationAndParameters>();
            config.User_Controller = Make("FPSController");
            config.Mobile_User_Controller = Make("MobileController", active: false);
            config.LanguageEN = english;
            config.LanguageGR = !english;
            configuration.AddComponent<HandleNavigationAssistanceObjects>();
            templates = Make("Templates");
            templates.AddComponent<AssignTemplatesToStampsSettings>();
            // The typed templates all start inactive; the first fact checks that they are still
            // inactive after assignment.
            foreach (string type in new[] { "1-0-2", "2-0-2", "0-0-0" })
                Make("CanvasUI-Template_Type_[" + type + "-Desc]", templates, active: false);
            canvasUI = Make("CanvasUI");
            var template = Make("CanvasUI-Template", canvasUI, active: false);
            template.AddComponent<Animation>();
            template.AddComponent<CanvasUILoadContent>().ConfigurationAndParameters = configuration;
            stamps = Make("Stamps");
            first = MakeStamp("EnotitaA-Stamp001", 1);
            second = MakeStamp("EnotitaB-Stamp002", 2);
            stamps.AddComponent<PreLoadAudio>();
            // initStampLoad is the first stamp's object, the parent of its StampContent.
            stamps.AddComponent<InitializeStampInfoLezanta>().initStampLoad = first.transform.parent.gameObject;
        });
    }

    /// <summary>
    /// Each stamp is a named object under Stamps with a tagged StampContent child whose id decides
    /// which templates it is given.
    /// </summary>
    ContentAssignment MakeStamp(string name, int id)
    {
        var stamp = Make(name, stamps);
        var content = Make("StampContent", stamp, tag: "Stamp").AddComponent<ContentAssignment>();
        content.id = id;
        content.ConfigurationAndParameters = configuration;
        return content;
    }

    [Fact]
    public void EachStampGetsTheTemplatesOfItsIdAndTheLanguageChoosesOne()
    {
        BuildMuseum(english: true);
        Engine.Run();

        // Stamp 1 gets 1-0-2 as its Greek template; stamp 2 gets 2-0-2 as Greek and 1-0-2 as
        // English.
        Assert.Equal("CanvasUI-Template_Type_[1-0-2-Desc]", first.GR_Preferred_UI_template.name);
        Assert.Equal("CanvasUI-Template_Type_[2-0-2-Desc]", second.GR_Preferred_UI_template.name);
        Assert.Equal("CanvasUI-Template_Type_[1-0-2-Desc]", second.EN_Preferred_UI_template.name);
        foreach (Transform t in templates.transform) Assert.False(t.gameObject.activeSelf);

        // The language is read at start: English here, so the English template is preferred.
        Assert.Same(second.EN_Preferred_UI_template, second.getPreferredUITemplate());
        // Setting GR afterwards switches getPreferredUITemplate to the Greek template.
        second.GR = true;
        Assert.Same(second.GR_Preferred_UI_template, second.getPreferredUITemplate());
    }

    [Fact]
    public void SuitableTemplateIsFoundByTypeOrFallsBackToTheDefault()
    {
        BuildMuseum();
        Engine.Run();
        // Both candidates are made active first; getSuitableUITemplate returns the typed 0-0-0
        // template while GR is set and the shared fallback otherwise.
        GameObject suitable = templates.transform.Find("CanvasUI-Template_Type_[0-0-0-Desc]").gameObject;
        suitable.SetActive(true);
        GameObject fallback = canvasUI.transform.Find("CanvasUI-Template").gameObject;
        fallback.SetActive(true);

        first.GR = true;
        Assert.Same(suitable, first.getSuitableUITemplate());
        first.GR = false;
        Assert.Same(fallback, first.getSuitableUITemplate());
    }

    [Fact]
    public void TheFirstStampPreparesTheCaptionAndPreloadingOpensEachStampsTemplate()
    {
        BuildMuseum();
        Engine.Run();

        // Starting the scene has already given the shared template the first stamp, played its
        // opening animation and left it hidden.
        var template = canvasUI.transform.Find("CanvasUI-Template").GetComponent<CanvasUILoadContent>();
        Assert.Equal("EnotitaA-Stamp001", template.stampName);
        Assert.Equal("LezantaOpening-01", template.GetComponent<Animation>().lastPlayed);
        Assert.False(template.gameObject.activeSelf);

        // Preloading opens the preferred template of each stamp with its name, then hides it.
        first.GR_Preferred_UI_template = second.GR_Preferred_UI_template = template.gameObject;
        template.exhibitName = "Stamps";
        // loadAudio runs with no frame in between; the log lists both names in order, and the
        // template ends on the last one.
        stamps.GetComponent<PreLoadAudio>().loadAudio();

        Assert.Contains("EnotitaA-Stamp001\nEnotitaB-Stamp002\n", Log.Replace("\r", ""));
        Assert.Equal("EnotitaB-Stamp002", template.stampName);
        Assert.False(template.gameObject.activeSelf);
    }
}
