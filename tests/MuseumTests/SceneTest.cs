using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine stand-in, the scripts' static state as at the start of the
/// application, and the console captured, so a test reads what the scripts log.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut(TextWriter.Synchronized(log));
        Engine.Reset();
        ScenesPersistentData.userPosition = Vector3.zero;
        ScenesPersistentData.userRotation = Quaternion.identity;
        ScenesPersistentData.showInitialMenu = true;
        ScenesPersistentData.languageGR = true;
        ScenesPersistentData.languageEN = false;
        ScenesPersistentData.isMobile = false;
        ScenesPersistentData.registeredUser = false;
        ActionsLogs.getLogs();
        SC_MobileControls.instance = null;
    }

    public void Dispose() => Console.SetOut(console);

    protected string Log => log.ToString();

    /// <summary>Loads a one-scene build made by the given method, as Unity loads a scene.</summary>
    protected static void Load(Action build)
    {
        string name = "Museum" + ++scenes;
        Engine.AddScene(name, build);
        Engine.LoadScene(name);
    }

    static int scenes;

    protected static GameObject Make(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>Sets a field as the inspector does, private serialized fields too.</summary>
    protected static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    protected static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    /// <summary>The configuration object of a museum scene, with its usual companions.</summary>
    protected static ConfigurationAndParameters MakeConfiguration(GameObject userController, bool english = false)
    {
        var go = Make("quaraNor_configuration-and-parameters");
        var config = go.AddComponent<ConfigurationAndParameters>();
        config.User_Controller = userController;
        config.Mobile_User_Controller = Make("MobileController", active: false);
        config.Alt_Camera = Make("AltCamera", active: false);
        config.LanguageEN = english;
        config.LanguageGR = !english;
        go.AddComponent<HandleNavigationAssistanceObjects>();
        go.AddComponent<OperationsOnUserController>();
        return config;
    }

    /// <summary>The player's camera, FirstPersonCharacter, at the origin looking along z.</summary>
    protected static Camera MakeCamera(GameObject player)
    {
        var camera = Make(Parameters.FPSIIName, player, tag: "MainCamera").AddComponent<Camera>();
        return camera;
    }

    /// <summary>Something to look at or walk into: a unit box at a position.</summary>
    protected static GameObject MakeTarget(string name, Vector3 position, string tag = null, GameObject parent = null, bool trigger = false)
    {
        var go = Make(name, parent, tag);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    /// <summary>A crosshair: the object and the image child that the scripts show and hide.</summary>
    protected static GameObject MakeCrosshair(string name)
    {
        var crosshair = Make(name);
        Make("Image", crosshair, active: false);
        return crosshair;
    }

    /// <summary>The visitor's gaze and clicks: RayCastFunctions on the player, with its crosshairs.</summary>
    protected static RayCastFunctions MakeVisitor(GameObject player, ConfigurationAndParameters config)
    {
        foreach (string name in new[] { "Crosshair", "CrosshairZoom", "CrosshairFootsteps" }) MakeCrosshair(name);
        player.AddComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        var rayCast = player.AddComponent<RayCastFunctions>();
        rayCast.CrossHairVideo = MakeCrosshair("CrosshairVideo");
        rayCast.CrossHairRotate = MakeCrosshair("CrosshairRotate");
        rayCast.ConfigurationParameters = config.gameObject;
        return rayCast;
    }

    protected static bool Shown(GameObject crosshair) => crosshair.transform.GetChild(0).gameObject.activeSelf;

    /// <summary>Turns an object to a heading about y, in degrees (0 looks along z, 90 along x).</summary>
    protected static void Face(Component who, float yaw) => who.transform.rotation = Quaternion.Euler(0, yaw, 0);

    /// <summary>A mouse click: a frame with the button down, then one with it up.</summary>
    protected static void Click(int button = 0)
    {
        Engine.SetMouseButton(button, true);
        Engine.Run();
        Engine.SetMouseButton(button, false);
        Engine.Run();
    }
}
