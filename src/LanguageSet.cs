/*
 * Chooses the exhibition language and spreads it through the scene. Start takes its object
 * references from the ConfigurationAndParameters component on the same object, then either shows
 * the initial menu with the Greek content or, when the menu is skipped, restores the language kept
 * in ScenesPersistentData. The two buttons write the choice to ConfigurationAndParameters and to
 * ScenesPersistentData, then close the menu and refresh every information stand.
 */
using UnityEngine;

public class LanguageSet : MonoBehaviour
{
    public bool EN;
    public bool GR;
    private GameObject fps;

    private GameObject altCamera;
    private GameObject MenuUI;

    private GameObject CanvasInstructions;

    public GameObject EntranceGR;
    public GameObject EntranceEN;

    public GameObject EnotitesDescriptionGR;
    public GameObject EnotitesDescriptionEN;

    public GameObject VideoGR;
    public GameObject VideoEN;

    public bool isMobile;

    // Start is called before the first frame update
    void Start()
    {
        fps = gameObject.GetComponent<ConfigurationAndParameters>().User_Controller;
        altCamera = gameObject.GetComponent<ConfigurationAndParameters>().Alt_Camera;
        MenuUI = gameObject.GetComponent<ConfigurationAndParameters>().UI_InitialMenu;
        CanvasInstructions = gameObject.GetComponent<ConfigurationAndParameters>().UI_UserInstructions;       

        // With the menu shown, the player controller is replaced by the alternative camera at the
        // same pose, and the cursor is freed so the buttons can be clicked.
        if (ScenesPersistentData.showInitialMenu == true)
        { 
            //Showing the initial menu, so initially fps is disabled and
            //altCamera is enabled and let the user to choose the language.
            fps.SetActive(false);
            altCamera.SetActive(true);
            altCamera.transform.position = fps.transform.position;
            altCamera.transform.rotation = fps.transform.rotation;
            altCamera.transform.rotation = fps.transform.rotation;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;

            EntranceGR.SetActive(true);
            EnotitesDescriptionGR.SetActive(true);
            VideoGR.SetActive(true);            
        }
        else
        {
            MenuUI.SetActive(false);

            // The flags are restored before the stands are refreshed, since each stand reads them.
            gameObject.GetComponent<ConfigurationAndParameters>().LanguageEN = ScenesPersistentData.languageEN;
            gameObject.GetComponent<ConfigurationAndParameters>().LanguageGR = ScenesPersistentData.languageGR;

            loadInformationStands();
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Sets the flags opposite to each other so exactly one language is true, and swaps the Greek
    /// entrance, sections and video for the English ones. The instructions panel is only opened
    /// when not on mobile.
    /// </summary>
    public void EnglishButton()
    {
        EN = true;
        GR = false;
        Debug.Log("PatithikanAGGLIKA");
        EntranceGR.SetActive(false);
        EntranceEN.SetActive(true);
        EnotitesDescriptionGR.SetActive(false);
        EnotitesDescriptionEN.SetActive(true);
        VideoGR.SetActive(false);
        VideoEN.SetActive(true);
        gameObject.GetComponent<ConfigurationAndParameters>().LanguageEN = true;
        gameObject.GetComponent<ConfigurationAndParameters>().LanguageGR = false;
        // Kept across scene loads, so Start in a later scene can skip the menu and restore this
        // choice.
        ScenesPersistentData.languageEN = true;
        ScenesPersistentData.languageGR = false;

        if (!isMobile)
        {
            CanvasInstructions.GetComponent<ShowInstructions>().ShowInstructionsUI();
        }

        MenuUI.SetActive(false);
        loadInformationStands();
    }

    public void GreekButton()
    {
        EN = false;
        GR = true;
        // Only the language flags change here; the entrance, section and video objects keep the
        // state Start gave them.
        gameObject.GetComponent<ConfigurationAndParameters>().LanguageGR = true;
        gameObject.GetComponent<ConfigurationAndParameters>().LanguageEN = false;
        ScenesPersistentData.languageEN = false;
        ScenesPersistentData.languageGR = true;
        Debug.Log("Echo by " + name);

        if (!isMobile)
        {
            CanvasInstructions.GetComponent<ShowInstructions>().ShowInstructionsUI();
        }

        MenuUI.SetActive(false);
        loadInformationStands();

    }

    private void loadInformationStands()
    {
        Debug.Log("Load info stands language content");
        // Only active objects tagged InformationStand are found, and each must carry an
        // InformationStandLanguageLoadContent component.
        GameObject[] informationStands = GameObject.FindGameObjectsWithTag("InformationStand");
        foreach (var item in informationStands)
        {
            item.GetComponent<InformationStandLanguageLoadContent>().showSelectedLanguage();
        }
    }



}
