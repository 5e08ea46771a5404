/*
 * Collects the child objects tagged Exhibit, orders them by straight-line distance from the player
 * and starts an asset bundle download for each, nearest first. Each download runs as its own
 * coroutine, so they overlap and can finish in any order. A finished bundle is handed to the
 * exhibit's DynamicLoadingHighFidelityModels component, which is then told to load and initialise
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class DownloadMaketesBundles : MonoBehaviour
{
    /// <summary>
    /// Filled once in Start; only direct children are searched, not deeper descendants.
    /// </summary>
    List<GameObject> maketes = new List<GameObject>();
    [SerializeField]
    private GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        if (player == null)
        {
            Debug.LogError("Custom error: please define player in " + gameObject.name);
        }
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            if (gameObject.transform.GetChild(i).tag == "Exhibit")
            {
                maketes.Add(gameObject.transform.GetChild(i).gameObject);
            }
        }
        Debug.Log(maketes.Count + " maketes/exhibits found");

        // Needs at least one Exhibit child; with none, maketes[0] throws and nothing is
        // downloaded. Both bounds start from the first exhibit and the loop widens them.
        float previousMinDist = calcDistance(player.transform.position, maketes[0].transform.position);
        float maxDist = calcDistance(player.transform.position, maketes[0].transform.position);
        for (int i = 0; i < maketes.Count; i++)
        {
            float dist = calcDistance(player.transform.position, maketes[i].transform.position);
            if (dist < previousMinDist)
            {
                previousMinDist = dist;
            }
            if (dist > maxDist)
            {
                maxDist = dist;
            }
        }

        float processedMinDist = previousMinDist;
        int j = 0;
        // Each pass downloads every exhibit at the current distance, then moves to the next larger
        // one; ties download together and add to j together. Example with distances 3, 5, 5, 9:
        // the passes handle 3, then both 5s, then 9, and j reaches 4. When nothing lies between
        // the current distance and the farthest, the next distance falls back to maxDist.
        while (j < maketes.Count)
        {
            for (int i = 0; i < maketes.Count; i++)
            {
                if (calcDistance(player.transform.position, maketes[i].transform.position) == previousMinDist)
                {
                    processedMinDist = previousMinDist;
                    j++;
                    Debug.Log("Exhibit checked: " + maketes[i].name);
                    downloadIt(maketes[i]);
                }
            }

            float postMinDist = maxDist;
            for (int i = 0; i < maketes.Count; i++)
            {
                float currDist = calcDistance(player.transform.position, maketes[i].transform.position);
                if (currDist > processedMinDist && currDist < postMinDist)
                {
                    postMinDist = currDist;
                }
            }
            previousMinDist = postMinDist;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    float calcDistance(Vector3 p1, Vector3 p2)
    {
        // Euclidean distance: from (0,0,0) to (3,4,0) it gives sqrt(9 + 16) = 5.
        return Mathf.Pow(Mathf.Pow(p1.x - p2.x, 2) + Mathf.Pow(p1.y - p2.y, 2) + Mathf.Pow(p1.z - p2.z, 2), 0.5f);
    }

    void downloadIt(GameObject maketa)
    {
        // The exhibit is looked up again by name; any exception, such as a missing component, is
        // swallowed and that exhibit gets no download.
        try
        {
            string maketaPath = GameObject.Find(maketa.name).GetComponent<DynamicLoadingHighFidelityModels>().getModelPath();
            Debug.Log("Download maketa " + maketa.name);
            StartCoroutine(GetAssetBundle(maketaPath, maketa));
        }
        catch (System.Exception) { }
    }

    IEnumerator GetAssetBundle(string path, GameObject maketa)
    {
        UnityWebRequest www = UnityWebRequestAssetBundle.GetAssetBundle(path);
        yield return www.SendWebRequest();

        // On failure only the error is logged; the request is disposed either way.
        if (www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Maketa " + maketa.name + "downloaded");
            GameObject.Find(maketa.name).GetComponent<DynamicLoadingHighFidelityModels>().bundle = DownloadHandlerAssetBundle.GetContent(www);
            GameObject.Find(maketa.name).GetComponent<DynamicLoadingHighFidelityModels>().loadAndInit();
        }
        www.Dispose();
    }
}
