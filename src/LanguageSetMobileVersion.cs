/*
 * Switches the mobile build between Greek and English: Start shows the Greek entrance and video,
 * and each button swaps those objects and reloads the catalog and audio helpers on the same object
 * with the code "en" or "gr". The choice is kept only in this component's EN and GR fields.
 */
using UnityEngine;

public class LanguageSetMobileVersion : MonoBehaviour
{
    public bool EN;
    public bool GR;
    public GameObject fps;
    public GameObject altCamera;
    public GameObject MenuUI;

    public GameObject EntranceGR;
    public GameObject EntranceEN;
    public GameObject VideoGR;
    public GameObject VideoEN;

    // Start is called before the first frame update
    void Start()
    {
        EntranceGR.SetActive(true);
        VideoGR.SetActive(true);        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void EnglishButton()
    {
        EN = true;
        GR = false;
        Debug.Log("PatithikanAGGLIKA");
        EntranceGR.SetActive(false);
        EntranceEN.SetActive(true);
        VideoGR.SetActive(false);
        VideoEN.SetActive(true);
        // Both helper components must be on this same object, or GetComponent returns null and
        // this call throws.
        transform.GetComponent<OpenCatalogOnLookingCatalogHelper>().loadAllCatalogHelpers("en");
        transform.GetComponent<PlayAudioOnLookingAudioHelper>().loadAllAudioHelpers("en");
    }

    public void GreekButton()
    {
        EN = false;
        GR = true;
        EntranceEN.SetActive(false);
        EntranceGR.SetActive(true);
        VideoEN.SetActive(false);
        VideoGR.SetActive(true);
        transform.GetComponent<OpenCatalogOnLookingCatalogHelper>().loadAllCatalogHelpers("gr");
        transform.GetComponent<PlayAudioOnLookingAudioHelper>().loadAllAudioHelpers("gr");
    }

}
