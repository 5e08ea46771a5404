// The host's part, as Unity's player does it: builds one scene of the museum in code on the engine
// stand-in, starts the web stand-in on a free loopback port with the outside hosts mapped to it,
// and walks a visitor through the scene: choose a language, look at each stamp and click it, read
// the caption, close it. What the scripts log is printed as it comes; the example's own lines start
// with "==".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Data;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public static class Example
{
    static GameObject player, template;
    static Camera camera;
    static LanguageSet languageSet;
    static ShowInstructions instructions;

    static void Main()
    {
        using var web = WebStandIn.Start(Directory.CreateTempSubdirectory("museum-example-").FullName);
        foreach (string host in new[] { "www.europeana.eu", "vr-museum.example", "exhibition-assets.example" })
            Engine.HostMap[host] = web.Urls.First();

        Engine.Reset();
        Engine.AddScene(Parameters.Scenes[1], BuildMuseum);
        Engine.LoadScene(0);
        Engine.Run(5);

        Console.WriteLine("== The visitor chooses English and closes the instructions");
        Engine.SendEvent(() => languageSet.EnglishButton());
        Engine.SendEvent(() => instructions.CloseInfo());
        Engine.Run();
        // Waits at most 200 × 10 ms, about two seconds, for the registration to finish, and stops
        // as soon as registeredUser turns true.
        for (int i = 0; i < 200 && !ScenesPersistentData.registeredUser; i++) { Engine.Run(); Thread.Sleep(10); }

        foreach (var (stamp, yaw) in new[] { ("StampContent001", 0f), ("StampContent002", 90f) })
        {
            Console.WriteLine("== The visitor looks at " + stamp + " and clicks it");
            camera.transform.rotation = Quaternion.Euler(0, yaw, 0);
            // Lets three frames pass before the press, so the scripts see the new view first.
            Engine.Run(3);
            // Holds the button for exactly one frame, then releases it for one frame.
            Engine.SetMouseButton(0, true);
            Engine.Run();
            Engine.SetMouseButton(0, false);
            Engine.Run();
            // Both stamps fill the same template, so each pass reads back the caption the latest
            // click loaded.
            Console.WriteLine("== The caption shows: " + string.Join(" | ", new[] { "Title", "Description/TextContainer/Description-Text", "Tags-placeholder/TagsEN" }
                .Select(part => template.transform.Find("Lezanta/" + part).GetComponent<Text>().text.Trim())));
            var info = template.transform.Find("Lezanta/Button-Info").GetComponent<LoadImageInTab>();
            Console.WriteLine("== The visitor opens the Info tab, then closes the caption");
            Engine.SendEvent(() => info.InfoTab());
            Engine.SendEvent(() => info.CloseLezanta());
            Engine.Run();
            // activeSelf shows whether closing the caption hid the template and re-enabled the
            // player.
            Console.WriteLine("== Caption open: " + template.activeSelf + ", walking again: " + player.activeSelf);
        }

        Console.WriteLine("== The visitor leaves");
        Engine.Quit();
        // After Quit, runs up to 50 frames over about half a second so the scripts' pending work
        // can complete.
        for (int i = 0; i < 50; i++) { Engine.Run(); Thread.Sleep(10); }
    }

    /// <summary>
    /// The tag is set before parenting. SetParent with false keeps the child's local position as
    /// given. The active state is applied last.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static GameObject Crosshair(string name)
    {
        // Each crosshair gets an inactive "Image" child.
        var crosshair = Make(name);
        Make("Image", crosshair, active: false);
        return crosshair;
    }

    static void BuildMuseum()
    {
        var configuration = Make("quaraNor_configuration-and-parameters");
        var config = configuration.AddComponent<ConfigurationAndParameters>();
        player = Make(Parameters.FPSName);
        player.AddComponent<CharacterController>();
        player.AddComponent<FirstPersonController>();
        camera = Make(Parameters.FPSIIName, player, tag: "MainCamera").AddComponent<Camera>();
        config.User_Controller = player;
        config.Mobile_User_Controller = Make("MobileController", active: false);
        config.Alt_Camera = Make("AltCamera", active: false);
        config.UI_InitialMenu = Make("MenuUI");
        config.UI_UserInstructions = Make("CanvasInstructions");
        foreach (string name in new[] { "InstructionsStandardEN", "InstructionsStandardGR", "InstructionsNavigationAssistanceΕΝ", "InstructionsNavigationAssistanceGR" })
            Make(name, config.UI_UserInstructions, active: false);
        instructions = config.UI_UserInstructions.AddComponent<ShowInstructions>();
        instructions.ConfigurationAndParameters = configuration;
        config.isDesktop = true;
        // Greek is the starting language; the information stand below matches it, with GR active
        // and EN inactive.
        config.LanguageGR = true;
        configuration.AddComponent<HandleNavigationAssistanceObjects>();
        configuration.AddComponent<OperationsOnUserController>();
        languageSet = configuration.AddComponent<LanguageSet>();
        languageSet.EntranceGR = Make("EntranceGR", active: false);
        languageSet.EntranceEN = Make("EntranceEN", active: false);
        languageSet.EnotitesDescriptionGR = Make("EnotitesDescriptionGR", active: false);
        languageSet.EnotitesDescriptionEN = Make("EnotitesDescriptionEN", active: false);
        languageSet.VideoGR = Make("VideoGR", active: false);
        languageSet.VideoEN = Make("VideoEN", active: false);

        foreach (string name in new[] { "Crosshair", "CrosshairZoom", "CrosshairFootsteps" }) Crosshair(name);
        var rayCast = player.AddComponent<RayCastFunctions>();
        rayCast.CrossHairVideo = Crosshair("CrosshairVideo");
        rayCast.CrossHairRotate = Crosshair("CrosshairRotate");
        rayCast.ConfigurationParameters = configuration;
        Make("UsageData").AddComponent<UsageDataCollection>();

        var fadeIn = Make("FadeIn");
        fadeIn.AddComponent<Animator>();
        // The template stays hidden under CanvasUI and is also handed to the configuration.
        template = config.CanvasUITemplate = CaptionTemplate("CanvasUI-Template", Make("CanvasUI"));
        template.transform.Find("Lezanta/Button-Info").GetComponent<LoadImageInTab>().FadeIn = fadeIn;
        var load = template.AddComponent<CanvasUILoadContent>();
        load.ConfigurationAndParameters = configuration;
        // Starts the loader on the first stamp's name.
        load.stampName = "EnotitaA-Stamp001";

        // Each stamp's position matches one of the yaws Main turns the camera to.
        Stamp(configuration, "EnotitaA-Stamp001", new Vector3(0, 0, 5), 1, "The first stamp of the island", "Το πρώτο γραμματόσημο του νησιού",
            "Printed in 1861.", new[] { TagsGRDefault.Ιστορία, TagsGRDefault.Τέχνη });
        Stamp(configuration, "EnotitaB-Stamp002", new Vector3(5, 0, 0), 2, "The harbour", "Το λιμάνι",
            "Boats at dawn, engraved in 1900.", new[] { TagsGRDefault.Φύση });

        var stand = Make("InformationStand", tag: "InformationStand");
        Make("EN", stand, active: false);
        Make("GR", stand);
        stand.AddComponent<InformationStandLanguageLoadContent>().ConfigurationAndParameters = configuration;
    }

    /// <summary>A caption template, hidden: the Lezanta panel with the parts that the caption loaders fill.</summary>
    public static GameObject CaptionTemplate(string name, GameObject parent = null)
    {
        var template = Make(name, parent, active: false);
        template.AddComponent<Animation>();
        var lezanta = Make("Lezanta", template);
        // These four texts sit directly under Lezanta. The description text is nested three levels
        // deep.
        foreach (string text in new[] { "Title", "Name", "Info", "Title-Date" }) Make(text, lezanta).AddComponent<Text>();
        Make("Description-Text", Make("TextContainer", Make("Description", lezanta))).AddComponent<Text>();
        Make("Image", lezanta).AddComponent<RawImage>();
        var info = Make("Button-Info", lezanta);
        info.AddComponent<LoadImageInTab>();
        Make("Text-EN", info);
        Make("Text-GR", info);
        Make("Button-Zoom", lezanta);
        var tags = Make("Tags-placeholder", lezanta);
        foreach (string part in new[] { "Tags-headline-GR", "Tags-headline-EN" }) Make(part, tags);
        // Only TagsGR and TagsEN get Text components; the two headlines are plain objects.
        foreach (string part in new[] { "TagsGR", "TagsEN" }) Make(part, tags).AddComponent<Text>();
        return template;
    }

    static void Stamp(GameObject configuration, string name, Vector3 position, int id, string titleEN, string titleGR, string description, TagsGRDefault[] tags)
    {
        // For "EnotitaA-Stamp001", Substring(14) drops the 14 characters of "EnotitaA-Stamp" and
        // leaves "001". The tagged child is therefore named "StampContent001", the name Main looks
        // for.
        var content = Make("StampContent" + name.Substring(14), Make(name), tag: "Stamp");
        content.transform.position = position;
        content.AddComponent<BoxCollider>();
        Make("Highlight", content, active: false);
        var highlight = content.AddComponent<HighlightObject>();
        // Writes the non-public instance field "renderers" by reflection, giving the highlight
        // script the new MeshRenderer.
        typeof(HighlightObject).GetField("renderers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(highlight, new List<Renderer> { content.AddComponent<MeshRenderer>() });
        var assignment = content.AddComponent<ContentAssignment>();
        assignment.id = id;
        assignment.ConfigurationAndParameters = configuration;
        assignment.TitleEN = titleEN;
        assignment.TitleGR = titleGR;
        assignment.DescriptionEN = description;
        assignment.tags = tags;
        // The item id becomes the id query value, so stamp 2 links to item.html?id=2.
        assignment.url = "https://vr-museum.example/catalogue/item.html?id=" + id;
    }
}
