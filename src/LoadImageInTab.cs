using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// This script controls the button that opens a high resolution version of an image when it is on a canvas
/// </summary>
public class LoadImageInTab : MonoBehaviour
{
    public GameObject fps, Lezanta, FadeIn, Scrollbar;
    public bool Xbuttonclick;
    public GameObject Stamp;
    public ContentAssignment content;
    public string url; //used for the js plugin

    private AudioSource audioDescription;

    /// <summary>
    /// Implemented by a browser JavaScript plugin linked under "__Internal", so it is callable only
    /// in builds that include it, such as WebGL.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void OpenNewTab(string url);

    // Start is called before the first frame update
    void Start()
    {
        Xbuttonclick = false;
        audioDescription = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Open a new tab using a js plugin and show the high resolution version of an image
    /// </summary>
    public void InfoTab()
    {
        Debug.Log(url);
        OpenNewTab(url);

    }

    /// <summary>
    /// Close the page that includes a high resolution version of an image
    /// </summary>
    public void CloseLezanta()
    {
        // The panel closed is this button's grandparent. The user controller is handed back before
        // the panel is hidden.
        GameObject.Find("quaraNor_configuration-and-parameters").GetComponent<OperationsOnUserController>().setControllerOn();
        transform.parent.transform.parent.gameObject.GetComponent<Animation>().Play("LezantaClosing-01");
        Xbuttonclick = true;
        transform.parent.transform.parent.gameObject.SetActive(false);
        FadeIn.gameObject.GetComponent<Animator>().Play("FadeIn2");
        // The object selected by RayCastFunctions must have HighlightObject. Its highlight is
        // ended and it is then shaded, the same order as shadowObject.
        GameObject selectedObject = GameObject.Find("quaraNor_configuration-and-parameters").GetComponent<ConfigurationAndParameters>().User_Controller.GetComponent<RayCastFunctions>().getSelectedObject();
        selectedObject.GetComponent<HighlightObject>().ToggleHighlight(false);
        selectedObject.GetComponent<HighlightObject>().ToggleShadow(true);

    }

    public void AudioDescription()
    {
        Debug.Log("PlayAudio");
    }
}
