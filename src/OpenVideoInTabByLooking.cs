/*
 * Opens, in a new browser tab, the URL of the VideoPlayer on a child named video, after the
 * crosshair rests on a Video-tagged object. It uses the same center-of-camera ray as the other
 * look helpers.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.Video;

using StarterAssets;

public class OpenVideoInTabByLooking : MonoBehaviour
{
    public float rayCastDistance = 30f;

    // FPS Camera
    private Camera fpsCam;

    private bool loadingVideo = false;

    float timeLeft = 2f;
    const float timeLimit = 2f;

    private bool videoIsOpen = false;
    private GameObject videoHelper;
    public GameObject CrosshairVideo;

    [DllImport("__Internal", EntryPoint = "OpenNewTab")]
    private static extern void OpenNewTab(string url);

    // Start is called before the first frame update
    void Start()
    {
        //FPS Camera
        fpsCam = GameObject.Find(Parameters.FPSIIName).GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {

        RaycastHit hit;

        if (Physics.Raycast(fpsCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0)), fpsCam.transform.forward, out hit, rayCastDistance))
        {

            // A hit with any other tag refills the timer, so the dwell must be unbroken. A ray
            // that hits nothing leaves the timer where it is.
            if (hit.collider.gameObject.tag == "Video")
            {
                if (videoIsOpen)
                {
                }
                else
                {
                    this.timeLeft -= Time.deltaTime;

                    if (timeLeft <= 0f && !videoIsOpen)
                    {
                        Debug.Log("Raycast open video");
                        // Setting 4 instead of timeLimit spaces out repeats: staying on the same
                        // video opens a tab at 2 s, then again at 6 s and at 10 s.
                        this.timeLeft = 4f;

                        OpenNewTab(hit.collider.gameObject.transform.Find("video").GetComponent<VideoPlayer>().url);
                    }
                }
            }
            else
                this.timeLeft = timeLimit;

            if (hit.collider.gameObject.tag != "Video" && videoIsOpen)
            {
                Debug.Log("Raycast close catalog");
                videoIsOpen = false;

                this.CrosshairVideo.transform.GetChild(0).gameObject.SetActive(false);
                this.timeLeft = timeLimit;
            }
        }
    }
}
