/*
 * Holds scene-wide settings that other components read, and at Start chooses between the desktop
 * and mobile controllers. A true ScenesPersistentData.isMobile from an earlier scene overrides the
 * inspector value. Mobile mode moves the mobile controller to the desktop controller's position,
 * turns navigation assistance off and writes the flag back. Finally it shows or hides navigation
 * assistance points through HandleNavigationAssistanceObjects, which must sit on the same
 * GameObject.
 */
using UnityEngine;

public class ConfigurationAndParameters : MonoBehaviour
{
    public GameObject User_Controller;
    public GameObject Mobile_User_Controller;

    public GameObject Alt_Camera;

    public GameObject UI_InitialMenu;
    public GameObject UI_UserInstructions;
    public GameObject UI_MobileUserInstructions;

    public GameObject CanvasUITemplate;


    public bool LanguageGR;
    public bool LanguageEN;

    public bool isDesktop;

    public bool NavigationAssistance;
    public bool isMobile;

    public bool autoRotateExhibitsOnLooking;
    public bool disableRightClickRotateExhibit;


    void Start()
    {
        if (ScenesPersistentData.isMobile)
            isMobile = ScenesPersistentData.isMobile;
        if (!isMobile)
        {
            User_Controller.SetActive(true);
            Mobile_User_Controller.SetActive(false);
        }
        else
        {
            Mobile_User_Controller.SetActive(true);
            Mobile_User_Controller.transform.position = User_Controller.transform.position;
            User_Controller.SetActive(false);
            NavigationAssistance = false;
            ScenesPersistentData.isMobile = isMobile;
        }

        if (NavigationAssistance)
        {
            this.gameObject.GetComponent<HandleNavigationAssistanceObjects>().showNavigationAssistancePoints(true);
        }
        else
        {
            this.gameObject.GetComponent<HandleNavigationAssistanceObjects>().showNavigationAssistancePoints(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
