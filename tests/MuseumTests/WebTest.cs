using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using UnityEngine;

/// <summary>
/// Base of the tests that reach the web: the web stand-in runs on a free loopback port, and the
/// hosts that the scripts name are mapped to it.
/// </summary>
public abstract class WebTest : SceneTest
{
    protected static readonly string DataFolder = Directory.CreateTempSubdirectory("museum-web-").FullName;
    static readonly Lazy<WebApplication> Server = new Lazy<WebApplication>(() => WebStandIn.Start(DataFolder));

    protected WebTest()
    {
        string origin = Server.Value.Urls.GetEnumerator() is var e && e.MoveNext() ? e.Current : null;
        foreach (string host in new[] { "www.europeana.eu", "vr-museum.example", "exhibition-assets.example" })
            Engine.HostMap[host] = origin;
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    /// <summary>Runs frames until the condition holds, while the requests go on their own threads.</summary>
    protected static void RunUntil(Func<bool> condition)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed > TimeSpan.FromSeconds(20)) throw new TimeoutException("The condition did not hold in 20 s");
            Engine.Run();
            Thread.Sleep(2);
        }
    }
}
