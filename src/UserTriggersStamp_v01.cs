/*
 * Shows this stamp's interaction canvases and frees the cursor while a collider is inside its
 * trigger, and hides part of them when it leaves.
 */
using UnityEngine;

public class UserTriggersStamp_v01 : MonoBehaviour
{
    GameObject scriptHolder; 
    Material material;
    string textureName;

    void Start()
    {
        // Needs a MeshRenderer whose first material has a texture. The texture's name is prefixed
        // with the content folder.
        this.textureName = Parameters.ContentFolder + gameObject.GetComponent<MeshRenderer>().materials[0].mainTexture.name;
    }

    private void OnTriggerEnter(Collider other)
    {
        
        // Each canvas is found by name under the Interactions child.
        gameObject.transform.Find("Interactions").transform.Find("CanvasUI").gameObject.SetActive(true);
        
        gameObject.transform.Find("Interactions").transform.Find("CanvasUI").transform.Find("Magnifier").gameObject.SetActive(true);
        gameObject.transform.Find("Interactions").transform.Find("Canvas2").gameObject.SetActive(true);
        
        Debug.Log(gameObject.transform.Find("Interactions").transform.Find("CanvasUI").name);

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }
    /// <summary>
    /// Only Canvas2 is hidden on exit, so CanvasUI and Magnifier stay active. The lock state is
    /// None on both paths, so only the cursor's visibility changes.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        gameObject.transform.Find("Interactions").transform.Find("Canvas2").gameObject.SetActive(false);
        
        Debug.Log(gameObject.transform.Find("Interactions").transform.Find("CanvasUI").name);

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.None;
    }
}
