/*
 * Shows or hides the zoom canvases under this object's Interactions child, and switches to the
 * main camera when showing them.
 */
using UnityEngine;

public class UserPointsStamp_v01 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void echo()
    {
        Debug.Log("user has pointed a stamp");
    }

    /// <summary>
    /// true turns on CanvasZoom and Canvas2, turns the main camera on and turns the FPS controller
    /// off. false hides both canvases and leaves the camera and controller as they are.
    /// </summary>
    public void openZoomCanvas(bool command = true)
    {
        if (command == true)
        {
            gameObject.transform.Find("Interactions").Find("CanvasZoom").gameObject.SetActive(true);
            FPSAndCameraController_v01.activateCamera();
            gameObject.transform.Find("Interactions").Find("Canvas2").gameObject.SetActive(true);
            FPSAndCameraController_v01.activateCamera();
        }
        else
        {
            gameObject.transform.Find("Interactions").Find("CanvasZoom").gameObject.SetActive(false);
            gameObject.transform.Find("Interactions").Find("Canvas2").gameObject.SetActive(false);
        }
    }
}
