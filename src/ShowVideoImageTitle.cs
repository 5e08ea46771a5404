/*
 * Shows an object's title for 0.15 s after each loadAndShow call. RayCastFunctions calls it on
 * every frame the object is looked at, so the title stays up while gazed at and clears soon after.
 * English writes TitleEN into the first grandchild's Text, while any other language activates the
 * second grandchild instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowVideoImageTitle : MonoBehaviour
{
    private float timeToHide = 0.15f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Once the timer expires, it keeps falling, and hide runs on every frame until the next
        // loadAndShow resets it.
        timeToHide -= Time.deltaTime;
        if(timeToHide <= 0)
        {
            hide();
        }
        
    }

    public void loadAndShow()
    {
        timeToHide = 0.15f;
        if (this.GetComponent<ContentAssignment>().ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageEN)
        {
            this.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = this.GetComponent<ContentAssignment>().TitleEN;
        }
        else
        {
            this.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        }
    }

    void hide()
    {
     
            this.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "";
            this.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        
        
        
    }
}
