/*
 * Exercises components that fetch asset bundles, either from the exhibition's asset host over the
 * web test's network or from StreamingAssets. Facts build exhibits, hologram areas or a stamp
 * loader, move a visitor into and out of triggers and step frames. They check the download order
 * in the Log, which objects are instantiated under which parent, and which are active. One fact
 * removes the asset host from Engine.HostMap to make a download fail, then restores it to check
 * that the next entry retries.
 */
using UnityEngine;
using Xunit;

/// <summary>Asset bundles from the exhibition's asset host and from StreamingAssets.</summary>
public class BundleTests : WebTest
{
    /// <summary>
    /// Base address each model path is built on; maketes/maketa0N.a is appended per exhibit.
    /// </summary>
    const string Assets = "https://exhibition-assets.example/apps/virtual-exhibition/bundled-assets/";

    [Fact]
    public void NearestModelsDownloadFirstAndEnteringAnExhibitShowsItsHighPolyModel()
    {
        GameObject visitor = null;
        var exhibits = new GameObject[3];
        Load(() =>
        {
            visitor = MakeTarget("Visitor", Vector3.zero);
            var hall = Make("Maketes");
            Set(hall.AddComponent<DownloadMaketesBundles>(), "player", visitor);
            // Distances from the visitor at the origin: Maketa02 at 3 is nearest, so it is checked
            // and downloaded first, then Maketa01 and Maketa03, both at 8, in the order the log
            // pattern expects.
            float[] distances = { 8, 3, 8 };
            for (int i = 0; i < 3; i++)
            {
                var exhibit = exhibits[i] = Make("Maketa0" + (i + 1), hall, tag: "Exhibit");
                exhibit.transform.position = new Vector3(distances[i], 0, 0);
                exhibit.AddComponent<UserRotateExhibit>();
                var models = exhibit.AddComponent<DynamicLoadingHighFidelityModels>();
                Set(models, "modelPath", Assets + "maketes/maketa0" + (i + 1) + ".a");
                Set(models, "XLP_model", Make("LowPoly", exhibit));
                Set(models, "objectTransform", exhibit.transform);
                // A trigger at each exhibit's place; standing in it swaps the low-poly model for
                // the downloaded one.
                MakeTarget("Near", exhibit.transform.position, parent: exhibit, trigger: true).AddComponent<DynamicLoadingHighFidelityOnCollision>();
            }
            // A child of the hall with no Exhibit tag and no models, nearest of all at 1, which
            // the expected log leaves out.
            Make("Other", hall).transform.position = new Vector3(1, 0, 0);
        });
        Engine.Run();
        // \s+ lets any whitespace, line breaks included, separate the logged steps.
        Assert.Matches("Exhibit checked: Maketa02\\s+Download maketa Maketa02\\s+Exhibit checked: Maketa01\\s+Download maketa Maketa01\\s+Exhibit checked: Maketa03", Log);

        // prefab is read by name through Get; waiting until all three are set means every bundle
        // has loaded.
        RunUntil(() => System.Array.TrueForAll(exhibits, e => Get<GameObject>(e.GetComponent<DynamicLoadingHighFidelityModels>(), "prefab") != null));
        Assert.Equal("maketa03", Get<GameObject>(exhibits[2].GetComponent<DynamicLoadingHighFidelityModels>(), "prefab").name);

        // At x 8 the visitor stands in Maketa01's trigger, which hides LowPoly and instantiates
        // the clone under the exhibit.
        visitor.transform.position = new Vector3(8, 0, 0);
        Engine.Run();
        Assert.False(exhibits[0].transform.Find("LowPoly").gameObject.activeSelf);
        Assert.NotNull(exhibits[0].transform.Find("maketa01(Clone)"));

        visitor.transform.position = new Vector3(0, 0, -20);
        // Two frames after leaving, the clone is gone and LowPoly is active again.
        Engine.Run(2);
        Assert.True(exhibits[0].transform.Find("LowPoly").gameObject.activeSelf);
        Assert.Null(exhibits[0].transform.Find("maketa01(Clone)"));
    }

    [Fact]
    public void HologramsDownloadOnceAndShowWhileTheVisitorIsInTheArea()
    {
        GameObject visitor = null, message = null, button = null, target = null, buildings = null;
        Load(() =>
        {
            visitor = MakeTarget("Visitor", new Vector3(0, 0, -10));
            var area = MakeTarget("HologramsArea", Vector3.zero, trigger: true);
            var holograms = area.AddComponent<LoadHolograms>();
            Set(holograms, "desiredTransform", (target = Make("HologramsTarget")).transform);
            Set(holograms, "loadingMessageToHide", message = Make("Loading", active: false));
            Set(holograms, "buttonToShow", button = Make("Button", active: false));
            Set(Make("Scene0").AddComponent<LoadScene0Buildings>(), "desiredTransform", (buildings = Make("Buildings")).transform);
        });
        // Entering shows the loading message at once; it is hidden again once the button is shown.
        visitor.transform.position = Vector3.zero;
        Engine.Run();
        Assert.True(message.activeSelf);
        // LoadScene0Buildings downloads into its own transform at the same time, so both results
        // are awaited together.
        RunUntil(() => button.activeSelf && buildings.transform.childCount > 0);
        Assert.False(message.activeSelf);
        Assert.Equal("objects(Clone)", target.transform.GetChild(0).name);
        Assert.Equal("objects(Clone)", buildings.transform.GetChild(0).name);

        // Leaving hides the instantiated holograms without removing them; entering again shows
        // them with no loading message and no second instance, so the child count stays 1.
        visitor.transform.position = new Vector3(0, 0, -10);
        Engine.Run();
        Assert.False(target.transform.GetChild(0).gameObject.activeSelf);
        visitor.transform.position = Vector3.zero;
        Engine.Run();
        Assert.True(target.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(message.activeSelf);
        Assert.Equal(1, target.transform.childCount);
    }

    [Fact]
    public void HologramsThatFailedToDownloadDownloadOnTheNextEntry()
    {
        GameObject visitor = null, button = null;
        Load(() =>
        {
            visitor = MakeTarget("Visitor", new Vector3(0, 0, -10));
            var holograms = MakeTarget("HologramsArea", Vector3.zero, trigger: true).AddComponent<LoadHolograms>();
            Set(holograms, "desiredTransform", Make("HologramsTarget").transform);
            Set(holograms, "loadingMessageToHide", Make("Loading", active: false));
            Set(holograms, "buttonToShow", button = Make("Button", active: false));
        });
        // Keeps the host's mapping so it can be restored; removing it makes the first entry's
        // request fail to resolve.
        string assetHost = Engine.HostMap["exhibition-assets.example"];
        Engine.HostMap.Remove("exhibition-assets.example");
        visitor.transform.position = Vector3.zero;
        RunUntil(() => Log.Contains("Cannot resolve destination host"));
        // Leaving before the host is restored, so the next entry starts a fresh attempt.
        visitor.transform.position = new Vector3(0, 0, -10);
        Engine.Run();

        Engine.HostMap["exhibition-assets.example"] = assetHost;
        visitor.transform.position = Vector3.zero;
        RunUntil(() => button.activeSelf);
        // The retry must finish without any exception in the log.
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void AStampsHighResolutionImageComesFromTheLocalBundleOncePerName()
    {
        LoadBundledStamps stamps = null;
        // loadStampOnCanvas is called outside the frame loop and sets the texture at once.
        Load(() => stamps = Make("Stamps").AddComponent<LoadBundledStamps>());
        Engine.Run();
        var canvas = Make("HighResolutionCanvas").AddComponent<MeshRenderer>();
        var other = Make("OtherCanvas").AddComponent<MeshRenderer>();

        stamps.loadStampOnCanvas(canvas.gameObject, "EnotitaA-Stamp001");
        // A second canvas asking for the same name gets no texture, because each name is loaded
        // only once.
        stamps.loadStampOnCanvas(other.gameObject, "EnotitaA-Stamp001");
        Assert.Equal("EnotitaA-Stamp001-HR", canvas.material.mainTexture.name);
        Assert.Equal(64, canvas.material.mainTexture.width);
        Assert.Null(other.material.mainTexture);

        // A scene loaded anew loads the bundle again.
        Load(() => stamps = Make("Stamps").AddComponent<LoadBundledStamps>());
        Engine.Run();
        canvas = Make("HighResolutionCanvas").AddComponent<MeshRenderer>();
        stamps.loadStampOnCanvas(canvas.gameObject, "EnotitaB-Stamp002");
        Assert.Equal("EnotitaB-Stamp002-HR", canvas.material.mainTexture.name);

        // Pointing StreamingAssets at a missing folder makes the next scene's bundle load fail,
        // which is logged as an error.
        Application.streamingAssetsPath = "missing";
        Load(() => stamps = Make("Stamps").AddComponent<LoadBundledStamps>());
        Engine.Run();
        stamps.loadStampOnCanvas(canvas.gameObject, "EnotitaB-Stamp002");
        Assert.Contains("Error: Failed to load AssetBundle", Log);
    }
}
