using UnityEngine;

public class RotateExhibitR : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.Rotate(0, -1, 0, Space.World);
    }
}
