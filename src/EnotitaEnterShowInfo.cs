/*
 * Opens and closes an information panel when a collider enters or leaves this trigger. It plays
 * clips whose names start with the first eight characters of this GameObject's name.
 */
using UnityEngine;

public class EnotitaEnterShowInfo : MonoBehaviour
{
    public GameObject CanvasEnotitaDescription;
    Animation anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = gameObject.transform.Find("Panel").GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter()
    {
        CanvasEnotitaDescription.SetActive(true);
        // For example, a name starting "EnotitaA" plays "EnotitaA-DescriptionAnimationOpen". A
        // name shorter than eight characters makes Substring throw.
        anim.Play(gameObject.name.Substring(0, 8) + "-DescriptionAnimationOpen");
        Debug.Log(gameObject.name.Substring(0, 8));
        anim.GetComponent<AudioSource>().Play();
    }

    private void OnTriggerExit()
    {
        anim.Play(gameObject.name.Substring(0, 8) + "-DescriptionAnimationClose");
        anim.GetComponent<AudioSource>().Stop();
    }

    public void OnClick()
    {
        Debug.Log("Patithike na kleisei");
        anim.Play("EnotitaDescriptionAnimationClose");
    }
}
