/*
 * Downloads the exterior buildings asset bundle when the scene starts and places its prefab named
 * objects under desiredTransform. The bundle stays loaded until this component is destroyed and is
 * released in OnDestroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class LoadScene0Buildings : MonoBehaviour
{
    private GameObject newObj;
    private bool loadOnce = true;

    [SerializeField] private Transform desiredTransform;
    AssetBundle bundle;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Loading buildings");
        if (loadOnce) //load it if it is not loaded
        {
            StartCoroutine(GetScene0AssetBundle());
        }
        else
        {
            newObj = Instantiate(newObj, desiredTransform);
        }
    }


    IEnumerator GetScene0AssetBundle()
    {
        UnityWebRequest www = UnityWebRequestAssetBundle.GetAssetBundle("https://exhibition-assets.example/apps/virtual-exhibition/bundled-assets/scene-0/scene-0-buildings-exterior.a");
        yield return www.SendWebRequest();

        // A failed download is only logged; no retry is made and loadOnce stays true.
        if (www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else
        {
            bundle = DownloadHandlerAssetBundle.GetContent(www);
            newObj = bundle.LoadAsset<GameObject>("objects");
            newObj = Instantiate(newObj, desiredTransform);
            Debug.Log("Buildings loaded succesfully");
            loadOnce = false;
        }
        www.Dispose();
    }

    

    /// <summary>
    /// Unload the asset bundle and existing objects
    /// </summary>
    void OnDestroy()
    {
        if (bundle != null)
        {
            // Passing true also destroys assets loaded from the bundle, not only the bundle
            // itself.
            bundle.Unload(true);
        }
    }
}
