/*
 * Switches the view between the user's controller and a separate camera. isMobile on
 * ConfigurationAndParameters, on the same object, decides which controller is used.
 * setControllerOff hands the view to Alt_Camera at the controller's pose, and setControllerOn
 * turns the controller back on and hides that camera.
 */
using UnityEngine;

public class OperationsOnUserController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setControllerOn()
    {
        if(!gameObject.GetComponent<ConfigurationAndParameters>().isMobile)
            gameObject.GetComponent<ConfigurationAndParameters>().User_Controller.SetActive(true);
        else
            gameObject.GetComponent<ConfigurationAndParameters>().Mobile_User_Controller.SetActive(true);

        gameObject.GetComponent<ConfigurationAndParameters>().Alt_Camera.SetActive(false);
    }

    public void setControllerOff()
    {
        // Both are assigned in each branch below, so they are set before use.
        Vector3 position;
        Quaternion rotation;

        if (!gameObject.GetComponent<ConfigurationAndParameters>().isMobile)
        {
            gameObject.GetComponent<ConfigurationAndParameters>().User_Controller.SetActive(false);

            position = gameObject.GetComponent<ConfigurationAndParameters>().User_Controller.transform.position;
            rotation = gameObject.GetComponent<ConfigurationAndParameters>().User_Controller.transform.rotation;
        }
        else
        {
            gameObject.GetComponent<ConfigurationAndParameters>().Mobile_User_Controller.SetActive(false);

            position = gameObject.GetComponent<ConfigurationAndParameters>().Mobile_User_Controller.transform.position;
            rotation = gameObject.GetComponent<ConfigurationAndParameters>().Mobile_User_Controller.transform.rotation;
        }

        gameObject.GetComponent<ConfigurationAndParameters>().Alt_Camera.SetActive(true);

        //Height adjustment
        position.y += 0.8f;
        //Width adjustment
        position.x -= 0.03381209f;
        

        // The camera gets the controller's pose raised by 0.8 and shifted by -0.03381209 along x.
        // For example, a controller at (10, 1, 5) puts the camera at (9.96618791, 1.8, 5). The
        // rotation is copied unchanged.
        gameObject.GetComponent<ConfigurationAndParameters>().Alt_Camera.transform.position = position;
        gameObject.GetComponent<ConfigurationAndParameters>().Alt_Camera.transform.rotation = rotation;

    }

}
