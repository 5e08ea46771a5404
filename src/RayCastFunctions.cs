/*
 * Each frame, casts a ray from the centre of the first-person camera and acts on the tag of
 * whatever it hits. It swaps crosshair icons, opens an exhibit's info canvas on click or, on
 * mobile, after a gaze dwell, and rotates or zooms exhibits. It also toggles videos, closes the
 * canvas when Xbuttonclick is set, and opens world-space links, logging actions through
 * ActionsLogs.keepLog. The open-canvas flag, the gaze timers and the gaze-started video carry
 * state from frame to frame. Start must have found the camera and crosshairs before Update runs.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.UI;
using UnityEngine.Video;

public class RayCastFunctions : MonoBehaviour
{
    

    /// <summary>
    /// The ray length in world units. When nothing lies within it, Update does nothing at all, so
    /// every crosshair keeps the state it had on the last frame with a hit.
    /// </summary>
    public float rayCastDistance = 30f;

    /// <summary>
    /// Crosshair, CrosshairZoom and CrosshairFootsteps are overwritten in Start by a scene lookup.
    /// CrossHairVideo, CrossHairRotate and ConfigurationParameters must be assigned in the
    /// inspector, because Update and Start use them directly.
    /// </summary>
    public GameObject Stamp001;
    public GameObject Crosshair;
    public GameObject CrosshairZoom;
    public GameObject CrosshairFootsteps;
    public GameObject CrossHairVideo;
    public GameObject CrossHairRotate;
    public GameObject FPS;
    GameObject altCamera;
    public GameObject ConfigurationParameters;

    /// <summary>
    /// Only read by this class. While it is true and a canvas is open, the first frame in which the
    /// ray hits anything runs the close path.
    /// </summary>
    public bool Xbuttonclick = false;

    bool guiShow = false;

    /// <summary>
    /// Set when an info canvas is opened, either by click or by gaze, and cleared by the close
    /// path.
    /// </summary>
    bool isOpen = false;
    bool openTab = false;

    Camera fpsCam;

    GameObject stampName;
    /// <summary>
    /// The last clicked object that carries a HighlightObject. Clicks on objects without one leave
    /// it unchanged.
    /// </summary>
    GameObject selectedObject;


    /// <summary>
    /// Mobile gaze timers in seconds. timeLeftToBegin is the dwell before a Video, PhotoExhibit or
    /// Exhibit reacts. timeLeftToStop is how long a gaze-started video keeps playing after the gaze
    /// moves off it.
    /// </summary>
    private float timeLeftToBegin = 2f;
    private float timeLeftToStop = 2f;
    const float timeLimit = 2f;

    /// <summary>
    /// The video last started by gaze on mobile, kept so it can be paused when another video is
    /// gazed at or the gaze leaves for long enough.
    /// </summary>
    GameObject tempVideoPlayer;



    private void Start()
    {
        // GameObject.Find only returns active objects, so these objects must be active and named
        // exactly when Start runs, or Update will fail on a null reference.
        fpsCam = GameObject.Find(Parameters.FPSIIName).GetComponent<Camera>();
        Crosshair = GameObject.Find("Crosshair");
        CrosshairZoom = GameObject.Find("CrosshairZoom");
        CrosshairFootsteps = GameObject.Find("CrosshairFootsteps");
        altCamera = ConfigurationParameters.GetComponent<ConfigurationAndParameters>().Alt_Camera;
        Debug.Log("RayCast started from "+gameObject.name);
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit rayCastHit;
        // A viewport point of (0.5, 0.5, 0) is the screen centre at zero depth, so the ray starts
        // at the camera and follows its view.
        if (Physics.Raycast(fpsCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f)), fpsCam.transform.forward, out rayCastHit, rayCastDistance))
        {


            // All special crosshairs are hidden first, so that at most one, the one matching the
            // current tag, is shown by the branches below. Child 0 holds each icon.
            CrosshairZoom.transform.GetChild(0).gameObject.SetActive(false);
            CrosshairFootsteps.transform.GetChild(0).gameObject.SetActive(false);
            CrossHairVideo.transform.GetChild(0).gameObject.SetActive(false);
            if (rayCastHit.collider.gameObject.tag == "Stamp" || rayCastHit.collider.gameObject.tag == "Exhibit" )
            {
                Crosshair.transform.GetChild(0).gameObject.SetActive(false);
                CrosshairZoom.transform.GetChild(0).gameObject.SetActive(true);

            }
            else if (rayCastHit.collider.gameObject.tag == "NavigationAssistancePoints")
            {
                Crosshair.transform.GetChild(0).gameObject.SetActive(false);
                CrosshairFootsteps.transform.GetChild(0).gameObject.SetActive(true);

            }
            else if (rayCastHit.collider.gameObject.tag == "Video")
            {
                Crosshair.transform.GetChild(0).gameObject.SetActive(false);
                CrossHairVideo.transform.GetChild(0).gameObject.SetActive(true);

            }
            // The default crosshair comes back for any tag without its own icon. For
            // CatalogHelpers and AudioHelpers none of these lines touch it, so it keeps its state
            // from the previous frame.
            if (!(rayCastHit.collider.gameObject.tag == "Video" || rayCastHit.collider.gameObject.tag == "Stamp" || rayCastHit.collider.gameObject.tag == "Exhibit" || rayCastHit.collider.gameObject.tag == "NavigationAssistancePoints" || rayCastHit.collider.gameObject.tag == "CatalogHelpers" || rayCastHit.collider.gameObject.tag == "AudioHelpers"))
            {
                
                Crosshair.transform.GetChild(0).gameObject.SetActive(true);
                
            }
            /// !!! stamp - exhibit - items interactions !!!
            if (rayCastHit.collider.gameObject.tag == "Stamp" || rayCastHit.collider.gameObject.tag == "Exhibit")
            {
                Debug.DrawRay(transform.position, transform.forward, Color.green);


                // Left click opens the canvas on desktop only. On mobile the gaze branch further
                // down opens Exhibits instead.
                if (Input.GetMouseButtonDown(0) && !ConfigurationParameters.GetComponent<ConfigurationAndParameters>().isMobile)
                {
                    // Every Stamp or Exhibit must carry a ContentAssignment. Otherwise this line
                    // throws, and the rest of Update is skipped for that frame.
                    ActionsLogs.keepLog("Description: Clicked on object. Object tagged: " + rayCastHit.collider.gameObject.tag + ". Object name: " + rayCastHit.collider.gameObject.name +". ContentAssignment ID: "+rayCastHit.collider.gameObject.GetComponent<ContentAssignment>().id.ToString()+" | User position: " + this.gameObject.transform.position.ToString() + ", rotation: " + this.gameObject.transform.rotation.ToString());

                    if (rayCastHit.collider.gameObject.GetComponent<HighlightObject>())
                    {
                        selectedObject = rayCastHit.collider.gameObject;
                        selectedObject.GetComponent<HighlightObject>().ToggleHighlight(true);
                
                    }
                
                    
                    // The cursor is freed and the user controller turned off, so the mouse can
                    // work the opened canvas instead of the view.
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
               

                    ConfigurationParameters.GetComponent<OperationsOnUserController>().setControllerOff();


                    // The default template is always given the exhibit name first, so it holds the
                    // name even when a preferred template replaces it below.
                    GameObject CanvasUITemplate = ConfigurationParameters.GetComponent<ConfigurationAndParameters>().CanvasUITemplate;
                    CanvasUITemplate.GetComponent<CanvasUILoadContent>().exhibitName = rayCastHit.collider.gameObject.name;



                    if (rayCastHit.collider.gameObject.GetComponent<ContentAssignment>().GR_Preferred_UI_template != null || rayCastHit.collider.gameObject.GetComponent<ContentAssignment>().EN_Preferred_UI_template != null)
                    {
                        // The Greek preferred template, or the English one where only that is set.
                        CanvasUITemplate = rayCastHit.collider.gameObject.GetComponent<ContentAssignment>().GR_Preferred_UI_template != null ? rayCastHit.collider.gameObject.GetComponent<ContentAssignment>().GR_Preferred_UI_template : rayCastHit.collider.gameObject.GetComponent<ContentAssignment>().EN_Preferred_UI_template;
                        // GetComponent returns null when CanvasShortInfoLoadContent is absent. The
                        // resulting exception falls through to the full loader. For example, an
                        // exhibit with only an English template that lacks the short-info
                        // component gets CanvasUILoadContent.
                        try
                        {
                            CanvasUITemplate.GetComponent<CanvasShortInfoLoadContent>().exhibitName = rayCastHit.collider.gameObject.name;
                        }
                        catch (System.Exception)
                        {
                            CanvasUITemplate.GetComponent<CanvasUILoadContent>().exhibitName = rayCastHit.collider.gameObject.name;
                        }

                    }

                    // Activating and animating only an inactive canvas keeps a repeated click from
                    // restarting the opening animation.
                    if (!CanvasUITemplate.activeInHierarchy)
                    {
                        CanvasUITemplate.SetActive(true);
                        CanvasUITemplate.GetComponent<Animation>().Play("LezantaOpening-01");
                    }
                    isOpen = true;
                    openTab = true;

                    try
                    {
                        // Stops any audio description under this object's CanvasUI child. A
                        // missing child or component is ignored here, unlike in the close path.
                        transform.Find("CanvasUI").GetComponentInChildren<AutoAssignAudioToStamp>().stopAudioDescription();
                    }
                    catch (System.Exception)
                    {
                    }
                    
                }
                // GetMouseButton is true on every frame the right button is held, so rotation runs
                // frame by frame for as long as the button is down.
                if (Input.GetMouseButton(1) && !ConfigurationParameters.GetComponent<ConfigurationAndParameters>().disableRightClickRotateExhibit && rayCastHit.collider.gameObject.GetComponent<UserRotateExhibit>() && rayCastHit.collider.gameObject.GetComponent<UserRotateExhibit>().isActiveAndEnabled)
                {
                    ActionsLogs.keepLog("Description: Rotated exhibit: " + rayCastHit.collider.gameObject.name + " - " + rayCastHit.collider.gameObject.GetComponent<ContentAssignment>().id.ToString() + " | User position: " + this.gameObject.transform.position.ToString() + ", rotation: " + this.gameObject.transform.rotation.ToString());
                    Crosshair.transform.GetChild(0).gameObject.SetActive(false);
                    CrossHairRotate.transform.GetChild(0).gameObject.SetActive(true);
                    if (rayCastHit.collider.gameObject.GetComponent<UserRotateExhibit>().isActiveAndEnabled)
                    {
                        rayCastHit.collider.gameObject.GetComponent<UserRotateExhibit>().rotateObject();
                    }
                    // The first-person controller is turned off so mouse movement turns the
                    // exhibit instead of the view. It is re-enabled only by the else branch, which
                    // runs only while the ray still hits a Stamp or Exhibit.
                    gameObject.GetComponent<FirstPersonController>().enabled = false;
                    
                }
                else
                {
                    CrossHairRotate.transform.GetChild(0).gameObject.SetActive(false);
                    if (!ConfigurationParameters.GetComponent<ConfigurationAndParameters>().isMobile )
                        this.gameObject.GetComponent<FirstPersonController>().enabled = true;
                }

                try
                {
                    // Objects without UserRotateExhibit throw here, and the catch skips
                    // auto-rotation for them.
                    if (rayCastHit.collider.gameObject.GetComponent<UserRotateExhibit>().isActiveAndEnabled && ConfigurationParameters.GetComponent<ConfigurationAndParameters>().autoRotateExhibitsOnLooking)
                    {
                        rayCastHit.collider.gameObject.GetComponent<UserRotateExhibit>().rotateObjectNo2();
                    }
                }
                catch (System.Exception)
                {
                    ;
                }

                try
                {
                    // Scroll zoom applies to any looked-at Stamp or Exhibit that has a
                    // ZoomInOutModel. Objects without one are skipped through the catch.
                    rayCastHit.collider.gameObject.GetComponent<ZoomInOutModel>().zoomInOut();
                }
                catch (System.Exception)
                {
                }

            }
            else
            {
                if (rayCastHit.collider.gameObject.tag != "Stamp" && stampName != null)
                {
                    stampName.SetActive(false);
                }
            }
            
            // AUTO-PLAY VIDEOS
            if (rayCastHit.collider.gameObject.tag == "Video")
            {

                // A click toggles playback on desktop and mobile alike. This runs in addition to
                // the mobile gaze start below.
                if(Input.GetMouseButtonDown(0))
                {
                    if(!rayCastHit.collider.gameObject.GetComponent<VideoPlayer>().isPlaying)
                        rayCastHit.collider.gameObject.GetComponent<VideoPlayer>().Play();
                    else
                        rayCastHit.collider.gameObject.GetComponent<VideoPlayer>().Pause();
                }

                try
                {
                    // Called on every frame the video is looked at. ShowVideoImageTitle hides the
                    // title about 0.15 s after the last call, so the title stays up only while
                    // gazed at.
                    rayCastHit.collider.gameObject.GetComponent<ShowVideoImageTitle>().loadAndShow();
                }
                catch (System.Exception)
                {
                }

            }


            if (rayCastHit.collider.gameObject.tag == "PhotoExhibit")
            {
                try
                {
                    rayCastHit.collider.gameObject.GetComponent<ShowVideoImageTitle>().loadAndShow();
                }
                catch (System.Exception)
                {
                }
            }


            //Auto-play mobile
            if (ConfigurationParameters.GetComponent<ConfigurationAndParameters>().isMobile)
            {
                // The gaze time starts anew on anything that neither plays nor opens, unless a video
                // left playing still waits to be paused.
                if (tempVideoPlayer == null && rayCastHit.collider.gameObject.tag != "Video" && rayCastHit.collider.gameObject.tag != "PhotoExhibit" && rayCastHit.collider.gameObject.tag != "Exhibit")
                    timeLeftToBegin = timeLimit;
                else
                    timeLeftToBegin -= Time.deltaTime;
                // Example at 60 fps: gazing at a Video for 2 s brings the timer to zero after
                // about 120 frames. The timer keeps falling while the gaze stays, so this block
                // then runs every frame, and the isPlaying guard keeps Play from being repeated.
                if (timeLeftToBegin <= 0)
                {
                    if (rayCastHit.collider.gameObject.tag == "PhotoExhibit")
                    {
                        try
                        {
                            rayCastHit.collider.gameObject.GetComponent<ShowVideoImageTitle>().loadAndShow();
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    if (rayCastHit.collider.gameObject.tag == "Video")
                    {
                        // Switching the gaze to a different video pauses the one started earlier,
                        // so only one gaze-started video plays at a time.
                        if (tempVideoPlayer != null && tempVideoPlayer != rayCastHit.collider.gameObject)
                        {
                            tempVideoPlayer.GetComponent<VideoPlayer>().Pause();
                        }
                        tempVideoPlayer = rayCastHit.collider.gameObject;
                        if (!rayCastHit.collider.gameObject.GetComponent<VideoPlayer>().isPlaying)
                            rayCastHit.collider.gameObject.GetComponent<VideoPlayer>().Play();
                        timeLeftToStop = timeLimit;
                    }
                    else
                    {
                        // After the gaze leaves a playing video, the begin timer stays at or below
                        // zero, so this counts timeLeftToStop down from 2 s. The video is then
                        // paused and forgotten, and on the next frame the begin timer resets. With
                        // no tracked video, the null access throws and is ignored.
                        timeLeftToStop -= Time.deltaTime;
                        try
                        {
                            if (tempVideoPlayer.GetComponent<VideoPlayer>().isPlaying && timeLeftToStop <= 0)
                            {
                                tempVideoPlayer.GetComponent<VideoPlayer>().Pause();
                                tempVideoPlayer = null;
                            }
                        }
                        catch (System.Exception)
                        {
                            ;
                        }
                    }

                    // Gaze opening matches the desktop click path, but without the log entry,
                    // highlight, cursor change or controller switch-off.
                    if (rayCastHit.collider.gameObject.tag == "Exhibit")
                    {
                        GameObject CanvasUITemplate = ConfigurationParameters.GetComponent<ConfigurationAndParameters>().CanvasUITemplate;
                        CanvasUITemplate.GetComponent<CanvasUILoadContent>().exhibitName = rayCastHit.collider.gameObject.name;



                        if (rayCastHit.collider.gameObject.GetComponent<ContentAssignment>().GR_Preferred_UI_template != null || rayCastHit.collider.gameObject.GetComponent<ContentAssignment>().EN_Preferred_UI_template != null)
                        {
                            // The Greek preferred template, or the English one where only that is set.
                            CanvasUITemplate = rayCastHit.collider.gameObject.GetComponent<ContentAssignment>().GR_Preferred_UI_template != null ? rayCastHit.collider.gameObject.GetComponent<ContentAssignment>().GR_Preferred_UI_template : rayCastHit.collider.gameObject.GetComponent<ContentAssignment>().EN_Preferred_UI_template;


                            try
                            {
                                CanvasUITemplate.GetComponent<CanvasShortInfoLoadContent>().exhibitName = rayCastHit.collider.gameObject.name;

                            }
                            catch (System.Exception)
                            {
                                CanvasUITemplate.GetComponent<CanvasUILoadContent>().exhibitName = rayCastHit.collider.gameObject.name;
                            }

                        }

                        if (!CanvasUITemplate.activeInHierarchy)
                        {
                            CanvasUITemplate.SetActive(true);
                            CanvasUITemplate.GetComponent<Animation>().Play("LezantaOpening-01");
                        }
                        isOpen = true;
                        openTab = true;
                        // Pushing the timer to 4 s means that, while the gaze stays on the
                        // Exhibit, this block runs again only after another 4 s.
                        timeLeftToBegin = 4;
                    }
                }
            }

            // This runs only on a frame where the ray hits something. The closing animation plays
            // on the hit object's Interactions/CanvasUI, not on the template that was opened.
            // Unlike the open path, the audio stop here has no try, so the CanvasUI child must
            // exist.
            if (isOpen && Xbuttonclick)
            {
                Debug.Log("Exit 2nd level");
                transform.Find("CanvasUI").GetComponentInChildren<AutoAssignAudioToStamp>().stopAudioDescription();
                ConfigurationParameters.GetComponent<OperationsOnUserController>().setControllerOn();


                rayCastHit.collider.gameObject.transform.Find("Interactions")?.Find("CanvasUI")?.GetComponent<Animation>().Play("LezantaClosing-01");
                isOpen = false;
                openTab = false;
                if (stampName != null)
                {
                    stampName.SetActive(false);
                }


            }


            if (rayCastHit.collider.gameObject.tag == "WorldSpaceButtons" && Input.GetMouseButtonDown(0))
            {
                rayCastHit.collider.gameObject.GetComponent<OpenProjectsLinks>().openLink();
                // Component.name returns the name of the GameObject it is attached to, so the log
                // records the button object's name.
                ActionsLogs.keepLog("Description: Clicked to open project website: " + rayCastHit.collider.gameObject.GetComponent<OpenProjectsLinks>().name + " | User position: " + this.gameObject.transform.position.ToString() + ", rotation: " + this.gameObject.transform.rotation.ToString());
            }

        }
        
    }
    /// <summary>
    /// Throws a NullReferenceException if no highlightable object has been clicked yet.
    /// </summary>
    public GameObject getSelectedObject()
    {
        return selectedObject.gameObject;
    }

}
