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
        Engine.AddScene("Museum", build);
        Engine.LoadScene(0);
    }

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

    protected static void Click(int button = 0)
    {
        Engine.SetMouseButton(button, true);
        Engine.Run();
        Engine.SetMouseButton(button, false);
    }
}
