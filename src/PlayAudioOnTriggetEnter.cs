using UnityEngine;

public class PlayAudioOnTriggetEnter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        gameObject.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Any collider triggers this. Pause rather than Stop lets re-entering resume from the same
    /// point.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        gameObject.GetComponent<AudioSource>().Pause();
    }

}
