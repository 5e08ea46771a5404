using UnityEngine;

/// <summary>
/// The first person controller.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class SC_FPSController : MonoBehaviour
{
    //These are the characterController's defaults, with sprinting added.
    //Any setting can be changed in the inspector.
    public float walkingSpeed = 7.5f;
    public float runningSpeed = 11.5f;
    public float jumpSpeed = 8.0f;
    public float gravity = 20.0f;
    //The camera that follows the controller's look rotation.
    public Camera playerCamera;
    public float lookSpeed = 2.0f;
    public float lookXLimit = 45.0f;
    CharacterController characterController;
    Vector3 moveDirection = Vector3.zero;
    float rotationX = 0;

    /// <summary>
    /// When false, horizontal speed, looking and jumping stop, but gravity still applies.
    /// </summary>
    [HideInInspector]
    public bool canMove = true;

    // Start is called before the first frame update
    void Start()
    {
        characterController = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {

        // Press Left Shift to run
        //WARNING: Typically it would be better to check for activation for this on a controller-by-controller basis,
        //         but I've added in this code for a simple touch/mobile input to have a button for the sprint.
        bool isSprinting = Input.GetKey(KeyCode.LeftShift) || SC_MobileControls.instance.GetMobileButton("Sprinting");

        // We are grounded, so recalculate move direction based on axes
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        Vector3 right = transform.TransformDirection(Vector3.right);
        //WARNING: Typically it would be better to check for these controls on a controller-by-controller basis,
        //         but I am adding in these joystick/touch controls quickly for the purpose of a mobile mobile game.
        float curSpeedX = canMove ? (isSprinting ? runningSpeed : walkingSpeed) * (Input.GetAxis("Vertical") + SC_MobileControls.instance.GetJoystick("JoystickLeft").y) : 0;
        // Keyboard and joystick inputs are summed, so both at full forward at walking speed give
        // 7.5 * (1 + 1) = 15. curSpeedY is the sideways speed. SC_MobileControls.instance must
        // exist every frame or Update throws.
        float curSpeedY = canMove ? (isSprinting ? runningSpeed : walkingSpeed) * (Input.GetAxis("Horizontal") + SC_MobileControls.instance.GetJoystick("JoystickLeft").x) : 0;
        // moveDirection is rebuilt from the horizontal axes each frame. Saving y first keeps the
        // vertical speed from jumping and falling.
        float movementDirectionY = moveDirection.y;
        moveDirection = (forward * curSpeedX) + (right * curSpeedY);

        //Jump! But only if the player is on the ground.
        //WARNING: Typically it would be better to check for player input on a controller-by-controller basis,
        //but I've added in a simple touch/mobile input for the purpose of implementing a button
        if ((Input.GetButton("Jump") || SC_MobileControls.instance.GetMobileButtonDown("Jumping")) && canMove && characterController.isGrounded)
        {
            // The keyboard jump uses GetButton, while the mobile one uses GetMobileButtonDown.
            // isGrounded reflects the previous Move call.
            moveDirection.y = jumpSpeed;
        }
        else
        {
            moveDirection.y = movementDirectionY;
        }

        // Apply gravity. Gravity is multiplied by deltaTime twice (once here, and once below
        // when the moveDirection is multiplied by deltaTime). This is because gravity should be applied
        // as an acceleration (ms^-2)
        if (!characterController.isGrounded)
        {
            // At 50 fps each airborne frame removes 20 * 0.02 = 0.4 from y, so a jump at 8 peaks
            // after about 20 frames.
            moveDirection.y -= gravity * Time.deltaTime;
        }

        // Move the controller
        characterController.Move(moveDirection * Time.deltaTime);

        // Player and Camera rotation
        if (canMove)
        {
            // Mouse Y is negated so that moving up looks up. Pitch, clamped to plus or minus 45
            // degrees, goes on the camera only. Yaw turns the body, so movement follows the body's
            // facing.
            rotationX += -Input.GetAxis("Mouse Y") * lookSpeed;
            rotationX = Mathf.Clamp(rotationX, -lookXLimit, lookXLimit);
            playerCamera.transform.localRotation = Quaternion.Euler(rotationX, 0, 0);
            transform.rotation *= Quaternion.Euler(0,  Input.GetAxis("Mouse X") * lookSpeed, 0);
        }
    }
}
