/*
 * Switches between a menu and first-person navigation by showing or hiding the UI canvas and
 * swapping which camera object is active: the menu uses Main Camera and navigation uses
 * FPSController. Escape flips between the modes, and Start opens in navigation. The search button
 * runs one search per toggle that is on, then returns to navigation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class UIScript_ALT_VR_v01 : MonoBehaviour
{
    private bool escaped;
    private Europeana_test_v04_ALT_VR_v01 searchEuropeana;
    private GameObject button;
    private GameObject UICanvas;
    private Component toggleGroup;
    private Toggle[] toggles;
    private GameObject mainCamera;
    private GameObject fps;
    // Start is called before the first frame update
    public void Start()
    {
        escaped = false;
        searchEuropeana = GameObject.Find("ScriptHolder").GetComponent<Europeana_test_v04_ALT_VR_v01>();
        UICanvas = GameObject.Find("UICanvas");
        button = GameObject.Find("SearchLoadButton");
        toggleGroup = UICanvas.GetComponent<ToggleGroup>();
        toggles = UICanvas.GetComponents<Toggle>();
        // Replaces the result of the line before with every active Toggle in the scene. They are
        // collected before startNavigation hides the canvas, since inactive toggles would be
        // missed.
        toggles = (Toggle[])Object.FindObjectsOfType(typeof(Toggle));
        mainCamera = GameObject.Find("Main Camera");
        fps = GameObject.Find("FPSController");
        this.startNavigation();

    }

    //Starting navigation for this level
    public void startNavigation()
    {
        UICanvas.SetActive(false);
        // Only one of the two camera objects is active at a time, and each mode enables one and
        // disables the other.
        mainCamera.SetActive(false);
        fps.SetActive(true);
        escaped = false;
    }

    public void escapeMode()
    {
        UICanvas.SetActive(true);
        mainCamera.SetActive(true);
        fps.SetActive(false);
        escaped = true;
    }

    // Update is called once per frame
    void Update()
    {
        //Pressed escape key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!escaped)
            {
                escapeMode();
            }
            else
            {
                startNavigation();
            }
        }
    }

    public void buttonClicked()
    {
        UICanvas.SetActive(false);

        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn)
            {
                searchEuropeana.searchItems(toggles[i].name);
            }
        }
        this.startNavigation();
    }
}
