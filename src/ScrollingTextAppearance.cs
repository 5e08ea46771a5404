/*
 * Hides and reveals a UI element by its world-space y. Each enable moves it to y = -100. The first
 * loadIt call only records the position, and each later call sets y to 0 while keeping the
 * recorded x and z.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollingTextAppearance : MonoBehaviour
{
    Vector3 position;
    bool loadFirst = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        Debug.Log("Item is enabled");
        // This logs the position stored before this enable, which is zero on the first enable.
        Debug.Log(position);
        position = this.gameObject.GetComponent<RectTransform>().position;
        position.y = -100;
        this.gameObject.GetComponent<RectTransform>().position = position;



    }

    public void loadIt()
    {
        // Only the first call captures the position. Reveals start from the second call on.
        if (loadFirst)
        {
            position = this.gameObject.GetComponent<RectTransform>().position;

            loadFirst = false;
        }
        else
        {
            position.y = 0;
            this.gameObject.GetComponent<RectTransform>().position = position;
        }
    }
}
