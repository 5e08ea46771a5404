using System.IO;
using UnityEngine;

/// <summary>
/// This script stores stamps -exhibits- inside the asset bundle and reads them according their name when the user wants to see the high resolution stamp
/// </summary>
public class LoadBundledStamps : MonoBehaviour
{
    private string bundleName = "stamps-hr";
    private AssetBundle localAssetBundle;

    private System.Collections.ArrayList loadedStampsList = new System.Collections.ArrayList();

    // Use this for initialization
    void Start()
    {
        // Opened synchronously from StreamingAssets once per Start. If the file is missing this is
        // null, which loadStampOnCanvas reports.
        localAssetBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, bundleName));
    }

    /// <summary>
    /// The bundle stays loaded until it is unloaded, and can't be loaded again before, so it is
    /// unloaded with this object, for the Start of a scene loaded later.
    /// </summary>
    void OnDestroy()
    {
        if (localAssetBundle != null)
        {
            localAssetBundle.Unload(true);
        }
    }

    /// <summary>
    /// Loads the image from bundle and store it into material's texture.
    /// </summary>
    /// <param name="stampCanvas">The gameobject of the high resolution image</param>
    /// <param name="stampName">The name of the imange</param>
    public void loadStampOnCanvas(GameObject stampCanvas = null, string stampName = "")
    {
        // Each name is handled at most once: it is recorded before the bundle check, so later
        // calls with that name, even after a failure or with another canvas, do nothing. An empty
        // name is ignored.
        if (stampName != "" && loadedStampsList.Contains(stampName)==false)
        { 
            Debug.Log("Run once for " + stampName);
            loadedStampsList.Add(stampName);
            
            if (localAssetBundle == null)
            {
                Debug.LogError("Failed to load AssetBundle");
                return;
            }
            // The asset name is stampName plus "-HR", so "s1" loads "s1-HR". A missing asset gives
            // null, and the log line then throws.
            Texture2D stampTexture = localAssetBundle.LoadAsset<Texture2D>(stampName + "-HR");
            Debug.Log("Test bundle " + stampTexture + " " + stampTexture.width + " x " + stampTexture.height);

            // Renderer.material gives this renderer its own material instance.
            stampCanvas.GetComponent<Renderer>().material.mainTexture = stampTexture;
        }
    }
}
