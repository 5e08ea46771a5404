/*
 * Lets the user turn an exhibit and swaps its model detail while doing so. RayCastFunctions calls
 * rotateObject on every frame the right button is held, or rotateObjectNo2 for auto-rotation.
 * Update runs checkInteractionActivity, which loads the low-poly model during an active
 * interaction and restores the high-poly one 0.25 s later. It does this only when the
 * DynamicLoadingHighFidelityModels status read at the start is false.
 */
using UnityEngine;

public class UserRotateExhibit : MonoBehaviour
{
    private Vector3 initRotation;

    private float prMouseX;
    private float prMouseY;

    private float y;
    private float z;
    public const float timeToReset = 20f;
    /// <summary>
    /// Counts down from 20 s while the exhibit is turned away from its start angles. rotateObject
    /// restarts it on each call.
    /// </summary>
    private float counterToReset;
    private bool resetRotation;

    public const float activeInteractionTime = 0.25f;
    /// <summary>
    /// Starts at zero, so the first interaction only runs the end branch. That primes the counter
    /// to 0.25 and clears the flag without a model swap. Later interactions start from 0.25.
    /// </summary>
    private float counterToEndInteraction;
    private bool interactionActive;


    [SerializeField] private GameObject blurObject;

    private bool XLPstatus = true;
    // Start is called before the first frame update
    void Start()
    {
        initRotation = this.gameObject.transform.eulerAngles;

        Debug.Log("Init rotation: " + initRotation);



        y = initRotation.y % 360;
        z = initRotation.z % 360;
        counterToReset = timeToReset;

        resetRotation = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The comparison is exact per component, so any turn away from the start angles keeps the
        // countdown running.
        if (initRotation != this.gameObject.transform.eulerAngles && counterToReset > 0)
        {
            counterToReset -= Time.deltaTime;
            
            
        }
        else if (initRotation != this.gameObject.transform.eulerAngles && counterToReset <= 0)
        {
            resetRotation = true;
            counterToReset = timeToReset;
        }

        if (resetRotation)
        {
            // AUTO RESET: DISABLED
            resetRotation = false;
        }
        checkInteractionActivity();
    }


    void checkInteractionActivity()
    {
        try
        {
            if (interactionActive)
            {
                // Exact float equality holds only on the first frame after the counter was reset
                // to 0.25, so the status is read once per interaction cycle.
                if (counterToEndInteraction == activeInteractionTime)
                {
                    XLPstatus = this.gameObject.GetComponent<DynamicLoadingHighFidelityModels>().getXLPStatus();
                }
                if (counterToEndInteraction > 0)
                {
                    counterToEndInteraction -= Time.deltaTime;
                    if(!XLPstatus)
                        this.gameObject.GetComponent<DynamicLoadingHighFidelityModels>().loadLowPolyModel();
                }
                // While the button stays held, rotateObject sets the flag again on the next frame.
                // Continuous rotation therefore cycles between low-poly for 0.25 s and a brief
                // restore of high-poly.
                if (counterToEndInteraction <= 0)
                {
                    counterToEndInteraction = activeInteractionTime;
                    interactionActive = false;
                    if (!XLPstatus)
                        this.gameObject.GetComponent<DynamicLoadingHighFidelityModels>().loadHighPolyModel();
                }
            }
        }catch(System.Exception)
        {
        }

    }

    public void blurIt(bool var = true)
    {
    }
    public void rotateObject()
    {
        interactionActive = true;
        counterToReset = timeToReset;
        try
        {

            Debug.Log("Rotate: rotation actions performed");


            // Only the sign of mouse movement counts, not its size. Each frame turns the exhibit
            // by 0.1 degrees, which is about 6 degrees per second at 60 fps.
            if (Input.GetAxis("Mouse X") != 0)
            {
                if (Input.GetAxis("Mouse X") > 0)
                {
                    this.gameObject.transform.Rotate(0, -0.1f, 0, Space.Self);
                }
                if (Input.GetAxis("Mouse X") < 0)
                {
                    this.gameObject.transform.Rotate(0, 0.1f, 0, Space.Self);
                }
            }


            if (Input.GetAxis("Mouse Y") != 0)
            {
                if (Input.GetAxis("Mouse Y") > 0)
                {
                    this.gameObject.transform.Rotate(0, 0, -0.1f, Space.Self);

                }
                if (Input.GetAxis("Mouse Y") < 0)
                {
                    this.gameObject.transform.Rotate(0, 0, 0.1f, Space.Self);
                }
            }

        }
        catch (System.Exception)
        {
        }
    }


    public void rotateObjectNo2()
    {
        // A fixed 0.1 degrees per call on the local Y axis, or about 6 degrees per second at 60
        // fps when called on every frame.
        this.gameObject.transform.Rotate(0, 0.1f, 0, Space.Self);
    }


    public bool getInteractionStatus()
    {
        return interactionActive;
    }
}
