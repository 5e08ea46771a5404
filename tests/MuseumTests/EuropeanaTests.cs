/*
 * Exercises the Europeana wall gallery over the web test's network. BuildGallery makes a visitor,
 * a UI canvas with two toggles and a search button, a titles canvas, one wall of 12 tagged slots,
 * and a holder for the scripts under test, which are passed in by type. Facts start a search, then
 * read each slot's texture width and ItemTitle to see which records were placed. They also move
 * the visitor into wall triggers that spawn further walls and fetch the next page, and a theory
 * compares several script versions.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Europeana wall gallery, and its earlier versions.</summary>
public class EuropeanaTests : WebTest
{
    GameObject scriptHolder, ui, titles, visitor;

    /// <summary>Makes 12 display slots under a wall, 3 apart along z from the wall's place.</summary>
    static GameObject MakeWall(string name)
    {
        var wall = Make(name);
        for (int i = 0; i < 12; i++)
        {
            // Slots sit at x 2, so a visitor at (2, 0, 3) stands inside Slot1.
            var slot = MakeTarget("Slot" + i, new Vector3(2, 0, 3 * i), "DisplayItemCanvas", wall, trigger: true);
            slot.AddComponent<MeshRenderer>();
            slot.AddComponent<ItemTitle>();
        }
        return wall;
    }

    void BuildGallery(params Type[] scripts)
    {
        Load(() =>
        {
            visitor = MakeTarget("Visitor", new Vector3(-10, 0, 0));
            Make("Main Camera");
            Make(Parameters.FPSName);
            ui = Make("UICanvas");
            ui.AddComponent<ToggleGroup>();
            // Paintings starts toggled on inside a ToggleGroup, so the button searches that term.
            Make("TogglePaintings", ui).AddComponent<Toggle>().isOn = true;
            Make("ToggleStatues", ui).AddComponent<Toggle>();
            Make("SearchLoadButton", ui);
            titles = Make("ItemsTitlesCanvas");
            Make("Title", titles).AddComponent<Text>();
            MakeWall("Walls");
            scriptHolder = Make("ScriptHolder");
            foreach (Type script in scripts) scriptHolder.AddComponent(script);
        });
    }

    /// <summary>
    /// Slots are found by tag in the order FindGameObjectsWithTag returns them; walls spawned later
    /// add slots from index 12 on.
    /// </summary>
    static GameObject Slot(int index) => GameObject.FindGameObjectsWithTag("DisplayItemCanvas")[index];
    /// <summary>
    /// Null when the slot's material has no texture, which marks a slot left empty.
    /// </summary>
    static int? ImageWidth(int slot) => Slot(slot).GetComponent<Renderer>().material.mainTexture?.width;

    [Fact]
    public void TheButtonSearchesTheToggledTermAndEachWallEnteredFetchesTheNextPage()
    {
        BuildGallery(typeof(UIScript), typeof(Europeana_test_v05));
        MakeNewCanvases wall = null;
        var section = Make("Section");
        // A trigger at z 20; entering it spawns NextWalls under the section and loads the next
        // page into the new slots.
        wall = MakeTarget("WallTrigger", new Vector3(0, 0, 20), parent: section, trigger: true).AddComponent<MakeNewCanvases>();
        wall.canvasesPrefab = Engine.Prefab(MakeWall("NextWalls"));
        wall.canvasesSpawn = section.transform;
        Engine.Run();
        Assert.True(ui.activeSelf);

        // SendEvent runs the click; after a frame the UI is hidden and the slots carry textures.
        Engine.SendEvent(() => scriptHolder.GetComponent<UIScript>().buttonClicked());
        Engine.Run();
        Assert.False(ui.activeSelf);
        Assert.Equal(10, ImageWidth(0));
        Assert.Equal(21, ImageWidth(11));
        // The link of a record in one language is misread, and its slot stays empty.
        Assert.Null(ImageWidth(2));
        Assert.Equal(14, ImageWidth(4));

        // Escape toggles the UI, and it is released between presses so that each press counts
        // once.
        Engine.SetKey(KeyCode.Escape, true);
        Engine.Run();
        Assert.True(ui.activeSelf);
        Engine.SetKey(KeyCode.Escape, false);
        Engine.Run();
        Engine.SetKey(KeyCode.Escape, true);
        Engine.Run();
        Assert.False(ui.activeSelf);

        // Standing in Slot1 shows its record's title; moving on to the wall trigger clears it.
        visitor.transform.position = new Vector3(2, 0, 3);
        Engine.Run();
        Assert.Equal("The olive grove", titles.GetComponentInChildren<Text>().text);
        visitor.transform.position = new Vector3(0, 0, 20);
        Engine.Run();
        Assert.Equal("", titles.GetComponentInChildren<Text>().text);
        // The spawned wall sits at z 30, and the page it fetched fills slot 12 and leaves slot 13
        // empty.
        Assert.Equal(new Vector3(0, 0, 30), GameObject.Find("NextWalls(Clone)").transform.position);
        Assert.Equal(22, ImageWidth(12));
        Assert.Null(ImageWidth(13));
    }

    [Fact]
    public void TheSecondWallTriggerHandsTheChainToItsCopy()
    {
        BuildGallery(typeof(UIScript), typeof(Europeana_test_v05));
        // This trigger type deactivates itself after spawning and leaves an active copy of
        // triggerObject behind, so the chain continues through the copy.
        var trigger = MakeTarget("WallTrigger2", new Vector3(5, 0, 20), trigger: true);
        var next = trigger.AddComponent<MakeNewCanvases_2>();
        next.canvasesPrefab = Engine.Prefab(MakeWall("NextWalls"));
        next.canvasesSpawn = trigger.transform;
        next.triggerObject = Engine.Prefab(Make("TriggerCopy", active: false));
        Engine.Run();

        visitor.transform.position = new Vector3(5, 0, 20);
        Engine.Run();
        Assert.False(trigger.activeSelf);
        Assert.Equal(new Vector3(0, 0, 50), GameObject.Find("NextWalls(Clone)").transform.position);
        Assert.True(GameObject.Find("TriggerCopy(Clone)").activeSelf);
        Assert.Equal(10, ImageWidth(0));
    }

    [Theory]
    [InlineData(typeof(Europeana_test_v01), null)]
    [InlineData(typeof(Europeana_test_v02), 27)]
    [InlineData(typeof(GetEuropeanaItems), 12)]
    [InlineData(typeof(Europeana_test_v03), 12)]
    [InlineData(typeof(Europeana_test_v04), 12)]
    [InlineData(typeof(Europeana_test_v04_ALT_VR_v01), 12)]
    public void EarlierVersionsPlaceTheImagesOfRecordsInOneLanguage(Type version, int? imageWidth)
    {
        // Only the alternative VR version is paired with its own UI script.
        Type ui = version == typeof(Europeana_test_v04_ALT_VR_v01) ? typeof(UIScript_ALT_VR_v01) : typeof(UIScript);
        BuildGallery(ui, version);
        Engine.Run();
        Component search = scriptHolder.GetComponent(version);
        // v03 and v04 need searchItems called by reflection; the other versions start fetching on
        // their own.
        if (version == typeof(Europeana_test_v03) || version == typeof(Europeana_test_v04))
            Engine.SendEvent(() => version.GetMethod("searchItems").Invoke(search, new object[] { "TogglePaintings" }));
        // Waits for the download handler to log, then runs one more frame so the results are
        // placed.
        RunUntil(() => Log.Contains("Download handler: "));
        Engine.Run();

        Assert.Contains("\"success\":true", Log);
        // They read a record's link only where its one language stands before it: the third here.
        Assert.Equal(imageWidth, ImageWidth(2));
        string title = Get<string>(Slot(2).GetComponent<ItemTitle>(), "title");
        // Only the v04 versions set titles and also fill slot 6; the others leave slot 2's title
        // null.
        if (version.Name.StartsWith("Europeana_test_v04"))
        {
            Assert.Equal("Portrait of a sailor", title);
            Assert.Equal(16, ImageWidth(6));
            Assert.Equal("Still life with lemons", Get<string>(Slot(6).GetComponent<ItemTitle>(), "title"));
            Assert.False(this.ui.activeSelf);
        }
        else Assert.Null(title);
        if (version == typeof(Europeana_test_v03)) Assert.False(this.ui.activeSelf);
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void TheAlternativeVersionSearchesTheSelectedTerm()
    {
        BuildGallery(typeof(UIScript_ALT_VR_v01), typeof(Europeana_test_v04_ALT_VR_v01));
        Engine.Run();
        Engine.SendEvent(() => scriptHolder.GetComponent<Europeana_test_v04_ALT_VR_v01>().searchItems("ToggleStatues"));
        Engine.Run();
        Assert.Contains("search.json?query=statues&", Log);
    }

    [Fact]
    public void TheGalleryReadsTheTitlesOfRecordsWhoseProviderMentionsTitles()
    {
        BuildGallery(typeof(UIScript), typeof(Europeana_test_v05));
        Engine.Run();
        // A search with ToggleWWI returns records for which slot 2 gets both an image and a title.
        Engine.SendEvent(() => scriptHolder.GetComponent<Europeana_test_v05>().searchItems("ToggleWWI"));
        Engine.Run();
        Assert.NotNull(ImageWidth(2));
        Assert.Equal("Newsreel of the armistice", Get<string>(Slot(2).GetComponent<ItemTitle>(), "title"));
        Assert.DoesNotContain("Exception", Log);
    }
}
