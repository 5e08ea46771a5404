using UnityEngine;

public class RotateControllerForMobile : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Half a turn about the object's own up axis.
    /// </summary>
    public void Turn()
    {
        Debug.Log("Turn around");
        transform.Rotate(0f, 180f, 0f);
    }
}
