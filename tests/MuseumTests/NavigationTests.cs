/*
 * Checks NavMesh walks: NavigationAssistance on gaze at a tagged point, FootstepsNavigation and
 * its dated twin on a click or gaze, and MoveVRPlayer on gaze at a sphere. BuildRoom places a
 * point 10 ahead along z and a walkable object with a MeshCollider, named and tagged as each
 * navigation type needs, then adds that type to the player. During an assistance walk the agent is
 * on and the walkable collider and CharacterController are off. Arrival or a stuck timeout turns
 * all three back.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>Walking the visitor to a point with the NavMesh agent.</summary>
public class NavigationTests : SceneTest
{
    GameObject player, walkable, point;
    NavMeshAgent agent;

    void BuildRoom(Type navigation, string pointTag, string walkableName, string walkableTag = "Untagged")
    {
        Load(() =>
        {
            player = Make("FPSController");
            MakeCamera(player);
            agent = player.AddComponent<NavMeshAgent>();
            player.AddComponent<CharacterController>();
            // Assistance is tested with "Floor" tagged WalkableAreaForNavMesh, and footsteps with
            // an untagged object named "NavMesh".
            walkable = Make(walkableName, tag: walkableTag);
            walkable.transform.position = new Vector3(0, -5, 0);
            walkable.AddComponent<MeshCollider>();
            point = MakeTarget("Point", new Vector3(0, 0, 10), pointTag);
            // NavigationAssistance also needs its navigationElements object, which the first test
            // expects gone once the walk has begun.
            if (navigation == typeof(NavigationAssistance))
                player.AddComponent<NavigationAssistance>().navigationElements = Make("NavigationElements");
            else player.AddComponent(navigation);
        });
    }

    [Fact]
    public void GazeWalksThePlayerToTheAssistancePointWithTheWalkableCollidersOff()
    {
        BuildRoom(typeof(NavigationAssistance), "NavigationAssistancePoints", "Floor", "WalkableAreaForNavMesh");
        // 102 frames of gaze on the point are enough for the walk to have started.
        Engine.Run(102);
        Assert.False(GameObject.Find("NavigationElements"));
        Assert.True(agent.enabled);
        Assert.False(walkable.GetComponent<MeshCollider>().enabled);
        Assert.False(player.GetComponent<CharacterController>().enabled);

        Engine.Run(150);
        Assert.False(agent.enabled);
        Assert.True(walkable.GetComponent<MeshCollider>().enabled);
        Assert.True(player.GetComponent<CharacterController>().enabled);
        // Arrival is accepted within 0.1 of the point.
        Assert.InRange(Vector3.Distance(player.transform.position, point.transform.position), 0f, 0.1f);
    }

    [Fact]
    public void AStuckPlayerIsPlacedAtThePointRaisedBy1_5AndCanWalkAgain()
    {
        BuildRoom(typeof(NavigationAssistance), "NavigationAssistancePoints", "Floor", "WalkableAreaForNavMesh");
        // With speed 0 the agent never arrives, so only the stuck timeout can end the walk.
        agent.speed = 0;
        // The gaze stays on the point the whole time.
        Engine.Run(160);
        // The stuck player is set at the point (0, 0, 10) raised by 1.5, that is (0, 1.5, 10).
        Assert.Equal(new Vector3(0, 1.5f, 10), player.transform.position);
        Assert.False(agent.enabled);
        Assert.True(walkable.GetComponent<MeshCollider>().enabled);
        Assert.True(player.GetComponent<CharacterController>().enabled);
    }

    [Fact]
    public void APlayerStuckAfterTheFirstSecondOfTheWalkIsPlacedAtThePointToo()
    {
        BuildRoom(typeof(NavigationAssistance), "NavigationAssistancePoints", "Floor", "WalkableAreaForNavMesh");
        Engine.Run();
        Click();
        // Turning 90 degrees takes the gaze off the point, so only the click's walk is left.
        Face(player.transform, 90);
        Engine.Run(75);
        // After 75 frames of walking the agent stops, and the timeout must still place the player.
        agent.speed = 0;
        Engine.Run(100);
        Assert.Equal(new Vector3(0, 1.5f, 10), player.transform.position);
    }

    [Theory]
    [InlineData(typeof(FootstepsNavigation))]
    [InlineData(typeof(FootstepsNavigation_bak20220322))]
    public void AClickOnFootstepsWalksThePlayerThereWithTheNavMeshColliderOff(Type navigation)
    {
        // Both footsteps types run the same steps.
        BuildRoom(navigation, "Footsteps", "NavMesh");
        Engine.Run();
        Click();
        Assert.True(agent.enabled);
        Assert.False(walkable.GetComponent<MeshCollider>().enabled);

        Engine.Run(150);
        Assert.False(agent.enabled);
        Assert.True(walkable.GetComponent<MeshCollider>().enabled);
        Assert.InRange(Vector3.Distance(player.transform.position, point.transform.position), 0f, 0.1f);
    }

    [Fact]
    public void GazeKeptOnTheFootstepsAfterArrivalEndsTheWalk()
    {
        BuildRoom(typeof(FootstepsNavigation), "Footsteps", "NavMesh");
        // The camera stays behind the player, so the footsteps stay in sight on arrival.
        player.GetComponent<CharacterController>().enabled = false;
        player.transform.Find(Parameters.FPSIIName).localPosition = new Vector3(0, 0, -2);
        // 280 frames cover the walk and the further gaze time after arrival.
        Engine.Run(280);
        Assert.False(agent.enabled);
        Assert.True(walkable.GetComponent<MeshCollider>().enabled);
        Assert.InRange(Vector3.Distance(player.transform.position, point.transform.position), 0f, 0.1f);
    }

    [Fact]
    public void GazeOnASphereMovesTheVrPlayerToItKeepingHeightAndRotation()
    {
        GameObject vrPlayer = null, sphere = null;
        Load(() =>
        {
            vrPlayer = Make("GVR_player");
            vrPlayer.transform.SetPositionAndRotation(new Vector3(1, 1.6f, 1), Quaternion.Euler(0, 30, 0));
            sphere = Make("Sphere");
            sphere.transform.position = new Vector3(8, 0.2f, -4);
            sphere.AddComponent<MoveVRPlayer>();
        });
        Engine.Run();
        // The VR player takes the sphere's x and z but keeps its height 1.6 and yaw 30.
        sphere.GetComponent<MoveVRPlayer>().whenGazeAtiSphere();

        Assert.Equal(new Vector3(8, 1.6f, -4), vrPlayer.transform.position);
        Assert.Equal(30f, vrPlayer.transform.eulerAngles.y, 3);
    }
}
