/*
 * Each time the component is enabled, it downloads "../vr-level-audio/<audioTrack>.mp3" as MPEG
 * and plays the clip on this GameObject's AudioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class EnotitaPanelAudio : MonoBehaviour
{
    public string audioTrack;
    private AudioClip audio;
    void Start()
    {
        
    }
    void Update()
    {
        
    }

    private void OnEnable()
    {
        StartCoroutine(GetAudioClip());
    }

    IEnumerator GetAudioClip()
    {
        using (var www = UnityWebRequestMultimedia.GetAudioClip("../vr-level-audio/" + audioTrack + ".mp3", AudioType.MPEG))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(www.error);

            }
            else
            {
                // On failure the field keeps its previous clip, which is null before any success,
                // and that clip is still assigned and played below.
                audio = DownloadHandlerAudioClip.GetContent(www);
            }
        }
        GetComponent<AudioSource>().clip = audio;
        GetComponent<AudioSource>().Play();
    }
}
