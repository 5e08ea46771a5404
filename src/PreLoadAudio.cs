using UnityEngine;

public class PreLoadAudio : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void loadAudio()
    {
        Debug.Log("Preload is called");
        for (int i = 0; i < transform.childCount; i++)
        {
            // Each child's first child must carry a ContentAssignment whose preferred template is
            // not null.
            GameObject UI = this.transform.GetChild(i).GetChild(0).GetComponent<ContentAssignment>().getPreferredUITemplate();
            UI.GetComponent<CanvasUILoadContent>().stampName = this.transform.GetChild(i).name;
            // Turning the template on and then off runs its enable and disable callbacks for this
            // stampName, and leaves it hidden.
            UI.SetActive(true);
            UI.SetActive(false);
        }
    }
}
