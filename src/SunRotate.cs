using UnityEngine;

public class SunRotate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The rotation is applied per frame, not per second, so its speed follows the frame rate.
        transform.Rotate(x: 0.01f, y: 0, z: 0.01f, relativeTo: Space.Self);
    }
}
