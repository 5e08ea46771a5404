using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script to load a scene. This script will be used in gateways.
/// Load specific scene when another game object has collided with this gameObject
/// </summary>
public class GatewayLoadScenes : MonoBehaviour
{
    [SerializeField] private int sceneToLoad;
    [SerializeField] private GameObject messageToShow;


    /// <summary>
    /// Any collider entering the trigger saves its pose to ScenesPersistentData and then loads the
    /// scene at build index sceneToLoad.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Gateway " + gameObject.name + " is triggered. Position: " + gameObject.transform.position);
        Debug.Log("Triggered by " + other.name + ". Position: " + other.transform.position);

        //Saving the current position and rotation
        ScenesPersistentData.userPosition = other.transform.position;
        ScenesPersistentData.userRotation = other.transform.rotation;

        // LoadScene completes on a later frame, so this message stays visible until the new scene
        // replaces this one.
        messageToShow.SetActive(true);
        SceneManager.LoadScene(sceneToLoad);
                
    }
}
