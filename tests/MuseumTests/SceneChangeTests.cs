/*
 * Builds two scenes: Entrance, with a gateway trigger, a loading message and a loader holding a
 * pause menu, and Halls, where UserAwakeInNewScene places the user and LevelReset reloads.
 * BuildMuseum registers both and loads index 0. The shared visitor field is refilled by whichever
 * scene builder ran last, which is how the tests reach the user in Halls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Gateways and loaders between the museum's scenes.</summary>
public class SceneChangeTests : SceneTest
{
    GameObject visitor, message, pauseMenu;

    void BuildMuseum()
    {
        Engine.AddScene("Entrance", () =>
        {
            visitor = MakeTarget("Visitor", new Vector3(0, 0, -10));
            var gateway = MakeTarget("Gateway", Vector3.zero, trigger: true);
            var gate = gateway.AddComponent<GatewayLoadScenes>();
            message = Make("Loading", active: false);
            // Index 1 is Halls, the second scene added.
            Set(gate, "sceneToLoad", 1);
            Set(gate, "messageToShow", message);
            var loader = Make("Loader");
            pauseMenu = Make("PauseMenu", loader);
            pauseMenu.AddComponent<PauseMenu>();
            loader.AddComponent<SceneAndURLLoader>();
        });
        Engine.AddScene("Halls", () =>
        {
            visitor = Make("User");
            visitor.AddComponent<UserAwakeInNewScene>();
            Make("Reset").AddComponent<LevelReset>();
        });
        Engine.LoadScene(0);
    }

    [Fact]
    public void AGatewayLoadsItsSceneWhereTheUserWakesAtTheStoredPose()
    {
        BuildMuseum();
        // Moving the visitor into the gateway trigger starts the load, and this pose is what the
        // user wakes at in Halls.
        visitor.transform.SetPositionAndRotation(new Vector3(0, 0, 0.2f), Quaternion.Euler(0, 45, 0));
        Engine.Run();

        Assert.Equal("Halls", SceneManager.GetActiveScene().name);
        Assert.Equal(1, visitor.scene.buildIndex);
        Assert.Equal(new Vector3(0, 0, 0.2f), visitor.transform.position);
        Assert.Equal(45f, visitor.transform.eulerAngles.y, 3);
        // The loading message went with the Entrance scene.
        Assert.False(message);

        // LevelReset's click reloads the scene that is loaded.
        GameObject before = visitor;
        Engine.SendEvent(() => GameObject.Find("Reset").GetComponent<LevelReset>().OnPointerClick(null));
        Engine.Run();
        Assert.Equal("Halls", SceneManager.GetActiveScene().name);
        // The reload destroys the old user and the Halls builder makes a new one.
        Assert.False(before);
        Assert.True(visitor);
    }

    [Fact]
    public void SceneLoadClosesThePauseMenuAndLoadsByName()
    {
        BuildMuseum();
        // The pause menu is kept in a local before the scene changes.
        GameObject menu = pauseMenu;
        Engine.SendEvent(() => GameObject.Find("Loader").GetComponent<SceneAndURLLoader>().SceneLoad("Halls"));
        Engine.Run();

        Assert.False(menu.activeSelf);
        Assert.Equal("Halls", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuSceneLoaderMakesOneCopyOfTheMenu()
    {
        Load(() =>
        {
            var menu = Engine.Prefab(Make("MenuUI"));
            Make("MenuLoader").AddComponent<MenuSceneLoader>().menuUI = menu;
        });
        Engine.Run(3);
        // Even after three frames only one menu copy exists.
        Assert.Single(GameObject.FindObjectsOfType(typeof(Transform)), t => t.name == "MenuUI(Clone)");
    }
}
