/*
 * Opens an information panel for a stamp after the crosshair rests on a Stamp-tagged object for
 * two seconds, and closes it when the ray next hits an object with another tag. Start finds the
 * camera, crosshairs and player by name. Update holds the dwell timer and the open flag, and keeps
 * the chosen panel in UI so that the same panel can be closed later.
 */
using UnityEngine;
using UnityEngine.UI;

using StarterAssets;

public class OpenLezantaOnLooking_RayCast_Extension : MonoBehaviour
{

    public float rayCastDistance = 30;

    // FPS Camera
    private Camera fpsCam;

    //Open on timer
    float timeLeft = 2f;
    const float timeLimit = 2f;

    //UI
    GameObject UI;

    public GameObject Stamp001;
    public GameObject Crosshair;
    public GameObject CrosshairZoom;
    public GameObject CrosshairFootsteps;
    public GameObject CrossHairVideo;

    //Camera and Controller
    public GameObject FPS;
    /// <summary>
    /// Set when a panel opens. While it is set, looking at a stamp does nothing until the ray hits
    /// a non-stamp object.
    /// </summary>
    bool isOpen = false;

    private void Start()
    {
        // Find the FPSController main camera
        fpsCam = GameObject.Find(Parameters.FPSIIName).GetComponent<Camera>();

        //Crosshair
        Crosshair = GameObject.Find("Crosshair");
        CrosshairZoom = GameObject.Find("CrosshairZoom");

 
        //FPS Controller
        FPS = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {

        //Ray cast
        RaycastHit hit;

        if (Physics.Raycast(fpsCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f)), fpsCam.transform.forward, out hit, rayCastDistance))
        {

            if (hit.collider.gameObject.tag == "Stamp")
            {
                if (!isOpen)
                {
                    CrosshairZoom.transform.GetChild(0).gameObject.SetActive(true);
                    Debug.DrawRay(transform.position, transform.forward, Color.green);
                    this.timeLeft -= Time.deltaTime;


                    // The timer is not refilled on opening. It is refilled only in the branch for
                    // other tags, before the next open.
                    if (timeLeft <= 0)
                    {
                        Cursor.lockState = CursorLockMode.None;
                        Cursor.visible = true;

                        // The panel is the stamp's preferred template if it has one; otherwise it
                        // is the CanvasUI-Template child of CanvasUI.
                        if (hit.collider.gameObject.GetComponent<ContentAssignment>().getPreferredUITemplate()!= null)
                        {
                            UI = hit.collider.gameObject.GetComponent<ContentAssignment>().getPreferredUITemplate();
                            Debug.Log("getPreferredUITemplate(): " + UI.name);
                        }
                        else
                        {
                            UI = GameObject.Find("CanvasUI").transform.Find("CanvasUI-Template").gameObject;
                        }

                       // The stamp name comes from the parent of the hit object, not from the hit
                       // object itself.
                       UI.GetComponent<CanvasUILoadContent>().stampName = hit.collider.gameObject.transform.parent.name;

                        // The opening animation plays only when the panel was inactive, so a panel
                        // that is already visible is reused without replaying it.
                        if (!UI.activeInHierarchy)
                        {
                            UI.SetActive(true);
                            UI.GetComponent<Animation>().Play("LezantaOpening-01");
                        }

                        isOpen = true;

                    }
                }
            }
            else if (hit.collider.gameObject.tag != "Stamp")
            {
                this.timeLeft = timeLimit;
                CrosshairZoom.transform.GetChild(0).gameObject.SetActive(false);

                if (isOpen)
                {
                    Debug.Log("Close Lezanta");
                    UI.SetActive(false);
                    isOpen = false;
                }
            }
        }
    }

}
