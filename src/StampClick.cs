using UnityEngine;

public class StampClick : MonoBehaviour

{
    private float timeLeft = Mathf.PI;
    float isOpen;
    bool openTab;
    // A click is handled once, however many colliders stay in the trigger in its frame.
    int clickFrame = -1;
    // Start is called before the first frame update
    void Start()
    {
        timeLeft = 50;
        isOpen = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown("i") && openTab == true)
        {
            Debug.Log("Anoi3eTab");

        }
    }

    void OnTriggerStay(Collider other)
    {
        if (Input.GetMouseButtonDown(0) && clickFrame != Time.frameCount)
        {
            clickFrame = Time.frameCount;

            if (isOpen == 0.0f)
            {
                Debug.Log("Patithike");
                this.gameObject.transform.Find("Interactions").transform.Find("CanvasUI").GetComponent<Animation>().Play("LezantaOpening-01");
                isOpen = 1;
                openTab = true;

            }
            else if (isOpen == 1.0f)
            {
                Debug.Log("3anapatithike");

                this.gameObject.transform.Find("Interactions").transform.Find("CanvasUI").GetComponent<Animation>().Play("LezantaClosing-01");
                isOpen = 0;
                openTab = false;
            }


        }
    }

    void OnTriggerExit(Collider other)
    {
        this.gameObject.transform.Find("Interactions").transform.Find("CanvasUI").GetComponent<Animation>().Play("LezantaClosing-01");
        isOpen = 0;
        openTab = false;
    }
}
