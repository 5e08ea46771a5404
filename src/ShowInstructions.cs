/*
 * Shows instruction panels chosen by language and platform when ShowInstructionsUI is called while
 * both this instance's flag and the shared showInitialMenu are set. Otherwise it closes them
 * through CloseInfo. CloseInfo hides the panels, turns off the alternate camera, switches on the
 * controller for desktop or mobile, and locks the cursor. Clearing
 * ScenesPersistentData.showInitialMenu makes later calls in any scene go straight to closing.
 */
using UnityEngine;

public class ShowInstructions : MonoBehaviour
{
    private bool show = true;

    public GameObject ConfigurationAndParameters;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Echo by:" + this.gameObject.name);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowInstructionsUI()
    {
        if (show && ScenesPersistentData.showInitialMenu)
        {
            // Both language flags can be set at once, and then both sets of panels show. The
            // standard panel needs desktop, while the navigation panel depends only on its own
            // flag.
            if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageEN)
            {
                if(ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().isDesktop)
                    transform.Find("InstructionsStandardEN").gameObject.SetActive(true);


                if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().NavigationAssistance)
                    transform.Find("InstructionsNavigationAssistanceΕΝ").gameObject.SetActive(true);
            }
            if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageGR)
            {
                if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().isDesktop)
                    transform.Find("InstructionsStandardGR").gameObject.SetActive(true);

                if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().NavigationAssistance)
                    transform.Find("InstructionsNavigationAssistanceGR").gameObject.SetActive(true);

            }
        }
        else
        {
            // Once closed, a repeated call runs the close steps again, re-enabling the controller
            // and re-locking the cursor.
            CloseInfo();

        }
    }
    public void CloseInfo()
    {
        show = false;
        ScenesPersistentData.showInitialMenu = false;

        // Find returns null for a missing child, and the exception stops the remaining hides. A
        // missing first child therefore leaves later panels visible.
        try
        {
            transform.Find("InstructionsStandardEN").gameObject.SetActive(false);
            transform.Find("InstructionsStandardGR").gameObject.SetActive(false);

            transform.Find("InstructionsNavigationAssistanceGR").gameObject.SetActive(false);
            transform.Find("InstructionsNavigationAssistanceΕΝ").gameObject.SetActive(false);
        }
        catch (System.Exception)
        {
        }
        ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().Alt_Camera.SetActive(false);

        // On mobile the desktop controller is turned off explicitly, so the two controllers are
        // never both active after closing.
        if (!ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().isMobile)
        {
            ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().User_Controller.SetActive(true);
        }
        else
        {
            ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().Mobile_User_Controller.SetActive(true);
            ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().User_Controller.SetActive(false);
        }
        // The locked, hidden cursor returns mouse movement to looking around.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
           
    }

}
