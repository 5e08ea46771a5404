/*
 * Hides both mobile instruction panels at Start. Update then re-activates the panel for each set
 * language on every frame, until CloseInfo clears this instance's flag and the shared
 * showInitialMenu. CloseInfo then hides the panels, turns off the alternate camera and enables the
 * mobile controller. There is no try here, so both children must exist.
 */
using UnityEngine;

public class ShowMobileInstructions : MonoBehaviour
{
    private bool show = true;


    public GameObject ControllerPlayer;
    public GameObject ConfigurationAndParameters;

    // Start is called before the first frame update
    void Start()
    {
        transform.Find("MobileVersionInstructionsEN").gameObject.SetActive(false);
        transform.Find("MobileVersionInstructionsGR").gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (show && ScenesPersistentData.showInitialMenu)
        {
            if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageEN)
            {
                transform.Find("MobileVersionInstructionsEN").gameObject.SetActive(true);
            }
            if(ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageGR)
            {
                transform.Find("MobileVersionInstructionsGR").gameObject.SetActive(true);
            }
        }
    }

    public void CloseInfo()
    {
        show = false;
        ScenesPersistentData.showInitialMenu = false;
        transform.Find("MobileVersionInstructionsEN").gameObject.SetActive(false);
        transform.Find("MobileVersionInstructionsGR").gameObject.SetActive(false);

        ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().Alt_Camera.SetActive(false);
        ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().Mobile_User_Controller.SetActive(true);
        
    }
}
