using UnityEngine;

public class ScrollBarIssues : MonoBehaviour
{
    bool userScrolled = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The correction runs every frame until userScrolls is called. OnEnable clears the flag,
        // so it starts again each time the object is enabled.
        if(!userScrolled)
        {
            slideBarCorrection();
        }
    }

    private void OnEnable()
    {
        userScrolled = false;
        slideBarCorrection();
    }

    public void slideBarCorrection()
    {
        Debug.Log(gameObject.name + " correction");
    }

    public void userScrolls()
    {
        Debug.Log("Show when user scrolls");
        userScrolled = true;
    }
}
