using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// This MonoBehaviour downloads the Asset bundle for Scene 4
/// </summary>
public class LoadHolograms : MonoBehaviour
{
    private GameObject newObj;
    private bool loadOnce = true;

    [SerializeField] private Transform desiredTransform;
    [SerializeField] private GameObject loadingMessageToHide;
    [SerializeField] private GameObject buttonToShow;
    AssetBundle bundle;

    /// <summary>
    /// Any collider triggers this. The first entry starts the single download and shows the loading
    /// message, and later entries re-show the existing instance once there is one. After a failed
    /// download, the next entry downloads again.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (loadOnce) //load it if it is not loaded
        {
            // Cleared before the request, so entries during the download start no second request.
            // newObj stays null until the download succeeds.
            loadOnce = false;
            loadingMessageToHide.SetActive(true);
            StartCoroutine(GetAssetBundle());
        }
        else if (newObj != null)
        {
            newObj.SetActive(true);
        }

    }

    /// <summary>
    /// Load asset bundle from URL
    /// </summary>
    /// <returns></returns>
    IEnumerator GetAssetBundle()
    {
        UnityWebRequest www = UnityWebRequestAssetBundle.GetAssetBundle("https://exhibition-assets.example/apps/virtual-exhibition/bundled-assets/holograms/holograms.a");
        yield return www.SendWebRequest();

        if (www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
            loadOnce = true;
        }
        else
        {
            bundle = DownloadHandlerAssetBundle.GetContent(www);
            // The bundle must contain a GameObject asset named "objects". It is instantiated under
            // desiredTransform.
            newObj = bundle.LoadAsset<GameObject>("objects");

            newObj = Instantiate(newObj, desiredTransform);
            loadingMessageToHide.SetActive(false);
            buttonToShow.SetActive(true);
        }
        www.Dispose();
    }

    /// <summary>
    /// Hide holograms when the user gets out the trigger area
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerExit(Collider other)
    {
        if (newObj != null)
            newObj.SetActive(false);
    }

    /// <summary>
    /// Unload the asset bundle and existing objects
    /// </summary>
    void OnDestroy()
    {
        // Unload(true) also releases every asset loaded from the bundle, including those the
        // instance uses.
        if (bundle != null)
        {
            bundle.Unload(true);
        }
    }
}
