using UnityEngine;

public class Scene2_Initialization_v01 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find skips inactive objects, so MainCamera must be active when the scene
        // starts.
        GameObject.Find(Parameters.MainCameraName).SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
