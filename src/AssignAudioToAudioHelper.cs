/*
 * Downloads a per-language audio clip named after this GameObject and hands it to the sibling
 * AudioSource, which the play and stop methods then drive. loadAudio must finish its download
 * before playback has a clip to play.
 */
using UnityEngine;
using UnityEngine.Networking;

public class AssignAudioToAudioHelper : MonoBehaviour
{
    AudioClip audio;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void loadAudio(string lang)
    {
        StartCoroutine(GetAudioClip(lang));
    }

    System.Collections.IEnumerator GetAudioClip(string lang)
    {
        string stampName = this.name;
        
        UnityEngine.Debug.Log("../vr-level-audio/" + stampName + "-" + lang + ".mp3");

       
        // For an object named X and lang "en", the request path is ../vr-level-audio/X-en.mp3.
        using (UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip("../vr-level-audio/" + stampName + "-" + lang + ".mp3", AudioType.WAV))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                UnityEngine.Debug.Log(www.error);
            }
            else
            {
                audio = DownloadHandlerAudioClip.GetContent(www);
                UnityEngine.Debug.Log("Audio is found and ready to be played");
            }
        }

        // This also runs when the request fails, so the source gets whatever audio last held,
        // which is null if no load has succeeded.
        this.GetComponent<AudioSource>().clip = audio;
    }

    public void playAudioDescription()
    {
        Debug.Log("Play audio helper");

        this.GetComponent<AudioSource>().Play(0);
    }

    public void stopAudioDescription()
    {
        Debug.Log("Stop audio helper");
        this.GetComponent<AudioSource>().Stop();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
