using UnityEngine;
using UnityEngine.UI;

public class ItemTitle : MonoBehaviour
{
    private string title;
    private GameObject canvas;
    private Text text;
    

    // Start is called before the first frame update
    void Start()
    {
        // ItemsTitlesCanvas must be active at start, and its first child must hold a Text.
        this.canvas = GameObject.Find("ItemsTitlesCanvas");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setTitle(string title)
    {
        this.title = title;
    }

    private void OnTriggerEnter(Collider other)
    {
        this.canvas.transform.GetChild(0).GetComponent<Text>().text = title;
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving clears the text, even if another item's trigger has set it since.
        this.canvas.transform.GetChild(0).GetComponent<Text>().text = "";
    }
}
