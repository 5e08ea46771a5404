using UnityEngine;

public class InitializeStampInfoLezanta : MonoBehaviour
{
    public GameObject initStampLoad;
    // Start is called before the first frame update
    void Start()
    {
        // An Animation only plays on an active object. The template is therefore activated before
        // Play and then hidden again within this same Start.
        GameObject.Find("CanvasUI").transform.Find("CanvasUI-Template").gameObject.GetComponent<CanvasUILoadContent>().stampName = initStampLoad.name;
        GameObject.Find("CanvasUI").transform.Find("CanvasUI-Template").gameObject.SetActive(true);
        GameObject.Find("CanvasUI").transform.Find("CanvasUI-Template").gameObject.GetComponent<Animation>().Play("LezantaOpening-01");
        GameObject.Find("CanvasUI").transform.Find("CanvasUI-Template").gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
