/*
 * Opens a catalog once the crosshair rests for two seconds on an object tagged CatalogHelpers,
 * using a ray cast each frame from the center of the first-person camera. Start and
 * loadAllCatalogHelpers decide whether helpers exist at all. Update drives the dwell timer, the
 * crosshair indicator and the open flag.
 */
using UnityEngine;

using StarterAssets;

public class OpenCatalogOnLookingCatalogHelper : MonoBehaviour
{
    public float rayCastDistance = 30f;

    // FPS Camera
    private Camera fpsCam;

    private bool loadingCatalog = false;

    /// <summary>
    /// Dwell countdown in seconds. It is refilled whenever the ray hits anything other than an
    /// unopened helper.
    /// </summary>
    float timeLeft = 2f;
    const float timeLimit = 2f;

    private bool catalogIsOpen = false;
    private GameObject catalogHelper;
    public GameObject CatalogHelpers;

    public GameObject Crosshair;
    public GameObject CrosshairCatalog;

    public bool enableCatalogHelpers;

    // Start is called before the first frame update
    void Start()
    {
        //FPS Camera
        fpsCam = GameObject.Find(Parameters.FPSIIName).GetComponent<Camera>();

        if (!enableCatalogHelpers)
        {
            // FindGameObjectsWithTag returns only active objects, so this hides just the helpers
            // that are active when the scene starts.
            GameObject[] catalogHelpers = GameObject.FindGameObjectsWithTag("CatalogHelpers");
            foreach (GameObject catalogHelper in catalogHelpers)
                catalogHelper.gameObject.SetActive(false);
        }
        else
        {
            CatalogHelpers.SetActive(true);
        }
    }

    public void loadAllCatalogHelpers(string lang)
    {
        if (enableCatalogHelpers)
        {
            // The parent is activated first so that its tagged children are active and can be
            // found by the tag search below.
            CatalogHelpers.SetActive(true);
            GameObject[] catalogHelpers = GameObject.FindGameObjectsWithTag("CatalogHelpers");

            foreach (GameObject catalogHelper in catalogHelpers)
                catalogHelper.gameObject.GetComponent<AssignCatalogToCatalogHelpers>().loadCatalog(lang);
        }
    }

    // Update is called once per frame
    void Update()
    {

        RaycastHit hit;

        if (Physics.Raycast(fpsCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0)), fpsCam.transform.forward, out hit, rayCastDistance))
        {
            // While a catalog is open, this test fails even on a helper, so the else branch keeps
            // the indicator hidden and the timer full.
            if (hit.collider.gameObject.tag == "CatalogHelpers" && !catalogIsOpen)
            {
                this.CrosshairCatalog.transform.GetChild(0).gameObject.SetActive(true);
                this.timeLeft -= Time.deltaTime;
                
                // At 60 frames per second, the timer falls by about 0.0167 each frame and reaches
                // zero after about 120 frames of steady looking.
                if (timeLeft <= 0f && !catalogIsOpen)
                {
                    Debug.Log("Raycast open catalog");
                    this.catalogHelper = hit.collider.gameObject;
                    catalogIsOpen = true;
                    this.timeLeft = timeLimit;

                    this.catalogHelper.GetComponent<AssignCatalogToCatalogHelpers>().openCatalog();
                }
            }
            else
            {
                this.CrosshairCatalog.transform.GetChild(0).gameObject.SetActive(false);
                this.timeLeft = timeLimit;
            }


            // Only the flag is cleared; nothing is called on the stored helper. If the ray hits
            // nothing, no branch runs and the state is kept.
            if (hit.collider.gameObject.tag != "CatalogHelpers" && catalogIsOpen)
            {
                Debug.Log("Raycast close catalog");
                catalogIsOpen = false;

                this.CrosshairCatalog.transform.GetChild(0).gameObject.SetActive(false);
                this.timeLeft = timeLimit;
            }

        }
    }
}
