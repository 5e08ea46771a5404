using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The usage data sent to the usage-data service.</summary>
public class UsageDataTests : WebTest
{
    /// <summary>
    /// Picks the lines of logs.jsonl whose ID field matches, and returns none until the file
    /// exists, so RunUntil can poll it before the first post.
    /// </summary>
    static string[] StoredLogs(int id) => File.Exists(Path.Combine(DataFolder, "logs.jsonl"))
        ? File.ReadAllLines(Path.Combine(DataFolder, "logs.jsonl")).Where(l => l.Contains("\"ID\":\"" + id + "\"")).ToArray()
        : new string[0];

    [Fact]
    public void TheVisitorIsRegisteredAndTheLogsArePostedEveryTenSecondsAndOnQuitting()
    {
        GameObject visitor = null;
        ScenesPersistentData.languageEN = true;
        Load(() =>
        {
            visitor = MakeTarget("Visitor", new Vector3(0, 0, -10));
            visitor.AddComponent<UsageDataCollection>();
            var exhibit = MakeTarget("Exhibit07", Vector3.zero, "Exhibit", trigger: true);
            exhibit.AddComponent<ContentAssignment>().id = 7;
            MakeTarget("Stand", new Vector3(0, 0, 10), "InformationStand", trigger: true);
        });
        RunUntil(() => ScenesPersistentData.registeredUser);
        int id = ActionsLogs.UID;
        // Line id - 1 is read, so the visitor with ID n is expected on line n of visitors.jsonl,
        // counting from 1.
        Assert.Contains("\"LANGUAGE\":\"EN\"", File.ReadAllLines(Path.Combine(DataFolder, "visitors.jsonl"))[id - 1]);

        visitor.transform.position = Vector3.zero;
        Engine.Run();
        visitor.transform.position = new Vector3(0, 0, 10);
        // Many frames pass after the visitor has entered the exhibit and then the stand, so a post
        // falls due; RunUntil then waits for the request thread to store it.
        Engine.Run(500);
        RunUntil(() => StoredLogs(id).Length == 1);
        Assert.Contains("LOG| Entered scene: Museum", StoredLogs(id)[0]);
        Assert.Contains("LOG| Description: Approached exhibit: 7 - Exhibit07", StoredLogs(id)[0]);
        Assert.Contains("LOG| Description: Approached information stand: Stand", StoredLogs(id)[0]);

        Engine.Run(500);
        RunUntil(() => StoredLogs(id).Length == 2);
        Assert.Contains("No remarkable usage was logged.", StoredLogs(id)[1]);

        Engine.Quit();
        RunUntil(() => StoredLogs(id).Length == 3);
        Assert.Contains("LOG| Application ending after ", StoredLogs(id)[2]);
    }
}
