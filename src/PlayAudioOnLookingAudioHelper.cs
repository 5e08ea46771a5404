/*
 * Plays an audio description as soon as the crosshair ray hits an object tagged AudioHelpers, with
 * no dwell delay, and stops it when the ray hits an object with another tag. Start and
 * loadAllAudioHelpers decide whether helpers are shown and load their audio by language. Update
 * keeps the playing helper in audioHelper, so the same helper is the one stopped.
 */
using UnityEngine;

using StarterAssets;

public class PlayAudioOnLookingAudioHelper : MonoBehaviour
{
    public float rayCastDistance = 30f;

    // FPS Camera
    private Camera fpsCam;

    private bool playsAudio = false;

    private GameObject audioHelper;
    public GameObject AudioHelpers;

    public GameObject CrosshairAudio;
    public GameObject Crosshair;

    public bool enableAudioHelpers;

    // Start is called before the first frame update
    void Start()
    {
        //FPS Camera
        fpsCam = GameObject.Find(Parameters.FPSIIName).GetComponent<Camera>();

        playsAudio = false;
        if (!enableAudioHelpers)
        {
            // Only active tagged objects are found, so helpers that are already inactive stay as
            // they are.
            GameObject[] audioHelpers = GameObject.FindGameObjectsWithTag("AudioHelpers");
            foreach (GameObject audioHelper in audioHelpers)
                audioHelper.gameObject.SetActive(false);
        }
        else
        {
            AudioHelpers.SetActive(true);
        }
    }

    public void loadAllAudioHelpers(string lang)
    {
        if (enableAudioHelpers)
        {
            // The parent is activated before the tag search so that its children can be found.
            AudioHelpers.SetActive(true);
            GameObject[] audioHelpers = GameObject.FindGameObjectsWithTag("AudioHelpers");

            foreach (GameObject audioHelper in audioHelpers)
                audioHelper.gameObject.GetComponent<AssignAudioToAudioHelper>().loadAudio(lang);
        }
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;

        if (Physics.Raycast(fpsCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0)), fpsCam.transform.forward, out hit, this.rayCastDistance))
        {
            if (hit.collider.gameObject.tag == "AudioHelpers")
            {
                // While one helper plays, hitting another helper does nothing. Its audio starts
                // only after the ray leaves helpers and comes back.
                if (playsAudio)
                {
                }
                else
                {
                    this.CrosshairAudio.transform.GetChild(0).gameObject.SetActive(true);

                    this.audioHelper = hit.collider.gameObject;
                    this.audioHelper.GetComponent<AssignAudioToAudioHelper>().playAudioDescription();
                    this.playsAudio = true;
                }
            }

            // A ray that hits nothing matches neither test, so audio keeps playing while looking
            // at empty space.
            if (hit.collider.gameObject.tag != "AudioHelpers" && playsAudio)
            {
                this.CrosshairAudio.transform.GetChild(0).gameObject.SetActive(false);
                if (playsAudio)
                {
                    this.audioHelper.GetComponent<AssignAudioToAudioHelper>().stopAudioDescription();
                    playsAudio = false;
                }
            }
        }
    
    }
}
