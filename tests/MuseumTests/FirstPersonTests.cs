/*
 * Exercises SC_FPSController with keyboard, mouse and SC_MobileControls touch input, and also
 * checks the menu cursor, camera switching and the scene-2 camera start. BuildPlayer fills the
 * controller and controls fields that the tests read. Touch sends one pointer event to a named
 * mobile control and picks down, drag or up from its arguments. The factor 0.2 in the distances is
 * the span of ten frames: 1.5 there is a walking speed of 7.5, keyboard plus full joystick gives
 * 15, and running gives 11.5.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>First-person control by keyboard, mouse and the mobile controls, and the camera switches.</summary>
public class FirstPersonTests : SceneTest
{
    SC_FPSController controller;
    SC_MobileControls controls;

    void BuildPlayer()
    {
        Load(() =>
        {
            var player = Make("Player");
            controller = player.AddComponent<SC_FPSController>();
            controller.playerCamera = MakeCamera(player);
            var mobile = Make("MobileControls");
            // Only these three child names exist, and Touch finds its target among them by name.
            foreach (string control in new[] { "Sprinting", "Jumping", "JoystickLeft" }) Make(control, mobile);
            controls = mobile.AddComponent<SC_MobileControls>();
        });
    }

    void Touch(string control, Vector2 from, Vector2 to, bool up = false)
    {
        // Equal press and current positions mean a press; different ones mean a drag of that
        // offset.
        var touch = new PointerEventData(null) { pressPosition = from, position = to };
        // The touched control is named through the press raycast's object.
        touch.pointerPressRaycast.gameObject = controls.transform.Find(control).gameObject;
        Engine.SendEvent(() =>
        {
            // The up flag is checked first, so a release is sent even when both points are equal.
            if (up) controls.OnPointerUp(touch);
            else if (from.Equals(to)) controls.OnPointerDown(touch);
            else controls.OnDrag(touch);
        });
    }

    [Fact]
    public void KeyboardAndJoystickAddUpAndSprintRuns()
    {
        BuildPlayer();
        Engine.SetAxis("Vertical", 1);
        Engine.Run(10);
        Assert.Equal(1.5f, controller.transform.position.z, 3);

        // The joystick dragged its full radius forward doubles the speed; released, it is zero again.
        Touch("JoystickLeft", new Vector2(100, 100), new Vector2(100, 100));
        Touch("JoystickLeft", new Vector2(100, 100), new Vector2(100, 180));
        Engine.Run(10);
        Assert.Equal(1.5f + 15f * 0.2f, controller.transform.position.z, 3);
        Touch("JoystickLeft", new Vector2(100, 100), new Vector2(100, 180), up: true);
        Engine.Run();
        // After release the joystick reads zero.
        Assert.Equal(Vector2.zero, controls.GetJoystick("JoystickLeft"));

        float z = controller.transform.position.z;
        Engine.SetKey(KeyCode.LeftShift, true);
        Engine.Run(10);
        // Holding LeftShift alone gives the running speed of 11.5.
        Assert.Equal(z + 11.5f * 0.2f, controller.transform.position.z, 3);

        Engine.SetKey(KeyCode.LeftShift, false);
        // The mobile Sprinting button gives the same 11.5 after LeftShift is let go.
        Touch("Sprinting", new Vector2(10, 10), new Vector2(10, 10));
        z = controller.transform.position.z;
        Engine.Run(10);
        Assert.Equal(z + 11.5f * 0.2f, controller.transform.position.z, 3);
        // Asking for a button name that was never made returns false.
        Assert.False(controls.GetMobileButton("Unknown"));
    }

    [Fact]
    public void JumpLeavesTheGroundAndGravityBringsItBackTheMouseTurnsAndPitchesWithinLimits()
    {
        BuildPlayer();
        // Two frames let the player settle before the jump.
        Engine.Run(2);
        Engine.SetButton("Jump", true);
        Engine.Run();
        Engine.SetButton("Jump", false);
        Engine.Run(10);
        Assert.True(controller.transform.position.y > 0.5f);
        Engine.Run(40);
        // Forty more frames bring it back to exactly 0 and grounded.
        Assert.Equal(0f, controller.transform.position.y);
        Assert.True(controller.GetComponent<CharacterController>().isGrounded);

        // The mobile Jumping button jumps on the frame it is pressed.
        Touch("Jumping", new Vector2(10, 10), new Vector2(10, 10));
        Engine.Run(5);
        Assert.True(controller.transform.position.y > 0.2f);

        Engine.SetAxis("Mouse X", 5);
        Engine.SetAxis("Mouse Y", -10);
        Engine.Run(3);
        // The yaw of 30 is 5 units × 3 frames × 2 degrees; the pitch is held at 45 although the
        // larger vertical input keeps pushing.
        Assert.Equal(30f, controller.transform.eulerAngles.y, 2);
        Assert.Equal(45f, controller.playerCamera.transform.localRotation.eulerAngles.x, 2);
    }

    [Fact]
    public void CursorOnStartsWithTheMenuAndAClickStartsTheWalk()
    {
        GameObject fps = null, menu = null;
        Load(() =>
        {
            fps = Make(Parameters.FPSName);
            menu = Make("MenuUI");
            Make("Menu").AddComponent<CursorOn>();
        });
        Engine.Run();
        // On its first frame CursorOn hides the walking object and frees the cursor while the menu
        // shows.
        Assert.False(fps.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        // A click starts the walk: walking object on, menu off, cursor locked and hidden.
        Click();
        Assert.True(fps.activeSelf);
        Assert.False(menu.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void CameraSwitchesLeaveOneViewOn()
    {
        GameObject fps = null, mainCamera = null;
        CameraSwitch cameraSwitch = null;
        Load(() =>
        {
            fps = Make(Parameters.FPSName);
            mainCamera = Make(Parameters.MainCameraName);
            cameraSwitch = Make("Switch").AddComponent<CameraSwitch>();
            cameraSwitch.objects = new[] { Make("Front"), Make("Side", active: false), Make("Top", active: false) };
            cameraSwitch.text = Make("Label").AddComponent<Text>();
        });
        // The static calls toggle the objects named by Parameters, so exactly one of the two views
        // is on after each.
        FPSAndCameraController_v01.activateCamera();
        Assert.True(mainCamera.activeSelf);
        Assert.False(fps.activeSelf);
        FPSAndCameraController_v01.activateFPS();
        Assert.True(fps.activeSelf);
        Assert.False(mainCamera.activeSelf);

        Assert.Equal("Front", cameraSwitch.text.text);
        // Three calls around three objects wrap back to Front, leaving only it active and its name
        // on the label.
        cameraSwitch.NextCamera();
        cameraSwitch.NextCamera();
        cameraSwitch.NextCamera();
        Assert.Equal("Front", cameraSwitch.text.text);
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(cameraSwitch.objects, o => o.activeSelf));

        // The main camera is turned on so that Scene2_Initialization_v01 can be seen turning it
        // off within one run.
        mainCamera.SetActive(true);
        Make("Scene2").AddComponent<Scene2_Initialization_v01>();
        Engine.Run();
        Assert.False(mainCamera.activeSelf);
    }
}
