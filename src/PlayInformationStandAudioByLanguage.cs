/*
 * Plays an information stand's language clip while a collider is inside its trigger, and pauses it
 * on exit. The language is chosen by which of the children GR and EN is active. Both are looked up
 * by name on each event, and any collider counts.
 */
using UnityEngine;

public class PlayInformationStandAudioByLanguage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (gameObject.transform.Find("GR").gameObject.activeInHierarchy)
            gameObject.transform.Find("GR").gameObject.GetComponent<AudioSource>().Play();

        if (gameObject.transform.Find("EN").gameObject.activeInHierarchy)
            gameObject.transform.Find("EN").gameObject.GetComponent<AudioSource>().Play();
    }

    private void OnTriggerExit(Collider other)
    {
        if (gameObject.transform.Find("GR").gameObject.activeInHierarchy)
            gameObject.transform.Find("GR").gameObject.GetComponent<AudioSource>().Pause();
        
        if (gameObject.transform.Find("EN").gameObject.activeInHierarchy)
            gameObject.transform.Find("EN").gameObject.GetComponent<AudioSource>().Pause();
    }
}
