using UnityEngine;

public class DynamicLoadingHighFidelityOnCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        transform.parent.gameObject.GetComponent<DynamicLoadingHighFidelityModels>().loadHighPolyModel();
    }
    private void OnTriggerExit(Collider other)
    {
        transform.parent.gameObject.GetComponent<DynamicLoadingHighFidelityModels>().loadLowPolyModel();
    }
}
