/*
 * Streams a spoken description for the stamp named in CanvasUILoadContent each time this object is
 * enabled, choosing the Greek or English file from the stamp's ContentAssignment flags. It then
 * drives the sibling AudioSource through one play/pause toggle. Three flags track the state:
 * isLoaded gates the first play, isPlaying marks that playback was started, and isPaused separates
 * a paused clip from a running one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AutoAssignAudioToStamp : MonoBehaviour
{
    AudioClip audio;
    System.Collections.ArrayList loadedAudios = new System.Collections.ArrayList();
    bool isPlaying;
    bool isLoaded;
    bool isPaused;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        this.isPlaying = false;
        this.isLoaded = false;
        this.isPaused = false;
        // Each enable resets the flags and downloads again, so playback requested before the new
        // download ends is refused.
        StartCoroutine(GetAudioClip());
    }

    System.Collections.IEnumerator GetAudioClip()
    {
        string stampName = this.GetComponent<CanvasUILoadContent>().stampName;
        // Takes characters 14 to 16 of the stamp name, so the name must be at least 17 characters
        // long.
        string stampAlias = stampName.Substring(14, 3);
        using (UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip("../vr-level-audio/" + stampAlias + "-" + getLanguage(stampName) + ".mp3", AudioType.WAV))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(www.error);
                audio = null;
            }
            else
            {
                audio = DownloadHandlerAudioClip.GetContent(www);
                Debug.Log("Audio is found and ready to be played");

            }
        }

        this.GetComponent<AudioSource>().clip = audio;
        // This is set on failure as well, so a failed load still counts as loaded and playback
        // then starts with no clip.
        this.isLoaded = true;

    }

    public void playPausePressed()
    {
        // A clip played to its end is no longer playing, and the press plays it again.
        if (isPlaying == true && isPaused == false && !this.GetComponent<AudioSource>().isPlaying)
        {
            isPlaying = false;
        }
        // The cases are checked in order: stopped goes to play, playing goes to pause, and paused
        // goes to unpause.
        if (isPlaying == false)
        {
            Debug.Log("Play audio");
            playAudioDescription();
        }
        else if (isPlaying == true && isPaused == false)
        {
            Debug.Log("Pause audio");
            pauseAudioDescription();
        }
        else if (isPlaying == true && isPaused == true)
        {
            Debug.Log("Unpause audio");
            unPauseAudioDecription();
        }
    }


    public void playAudioDescription()
    {
        // Playback is refused while paused or already playing, as well as before loading.
        if (isLoaded == true && isPaused == false && isPlaying == false)
        {
            Debug.Log("Play audio");

            this.GetComponent<AudioSource>().Play(0);
            isPlaying = true;
        }
        else
        {
            Debug.Log("Not loaded audio yet!");
        }
    }

    public void unPauseAudioDecription()
    {
        if (isPaused == true)
        {
            this.GetComponent<AudioSource>().UnPause();
            isPaused = false;
        }
    }


    public void stopAudioDescription()
    {
        Debug.Log("Stop audio");

        this.GetComponent<AudioSource>().Stop();
        isPlaying = false;
        isPaused = false;
    }

    public void pauseAudioDescription()
    {

        this.GetComponent<AudioSource>().Pause();
        isPaused = true;
    }




    private string getLanguage(string stampName)
    {
        // GR is tested last, so it wins when both flags are set; with neither flag set, the
        // default "gr" stands.
        string lang = "gr";

        if (GameObject.Find(stampName).transform.Find("StampContent").GetComponent<ContentAssignment>().EN == true)
        {
            lang = "en";
        }
        if (GameObject.Find(stampName).transform.Find("StampContent").GetComponent<ContentAssignment>().GR == true)
        {
            lang = "gr";
        }


        return lang;
    }
}
