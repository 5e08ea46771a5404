/*
 * Swaps an exhibit's low-poly model for a high-poly one taken from an AssetBundle. The bundle is
 * assigned from outside, and loadAndInit then fetches the prefab. loadHighPolyModel and
 * loadLowPolyModel switch between the two models. loadOnce and XLPActive always change together,
 * so each switch runs once before the other can run.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class DynamicLoadingHighFidelityModels : MonoBehaviour
{
    [SerializeField]
    private string modelPath;
    [SerializeField]
    private GameObject prefab;
    [SerializeField]
    private Transform objectTransform;

    [SerializeField]
    private GameObject XLP_model;

    private GameObject loadedModel;
    private bool loadOnce = true;
    private bool XLPActive = true;

    public AssetBundle bundle;

    public void loadAndInit()
    {
        // The asset name is the last path segment up to its first dot, e.g. "models/vase.glb"
        // gives "vase".
        String[] tokens = modelPath.Split('/');
        String[] tokensForDot = tokens[tokens.Length - 1].Split('.');
        prefab = bundle.LoadAsset<GameObject>(tokensForDot[0]);

    }

    private void OnTriggerEnter(Collider other)
    {
    }
    public bool getXLPStatus()
    {
        return XLPActive;
    }
    public void loadHighPolyModel()
    {
        Debug.Log("Dynamic model loading");
        // Needs a loaded prefab and a UserRotateExhibit on this GameObject. The swap is skipped
        // while that component reports an interaction.
        if (prefab != null && loadOnce && !this.gameObject.GetComponent<UserRotateExhibit>().getInteractionStatus())
        {
            loadedModel = Instantiate(prefab, objectTransform);
            XLP_model.SetActive(false);
            loadOnce = false;
            XLPActive = false;
        }
    }
    private void OnTriggerExit(Collider other)
    {
    }

    public void loadLowPolyModel()
    {
        if (XLPActive == false)
        {
            // The instantiated copy is destroyed, so the next high-poly load instantiates afresh.
            Destroy(loadedModel.gameObject);
            XLP_model.SetActive(true);
            loadOnce = true;
            XLPActive = true;
        }

    }

    public string getModelPath()
    {
        return modelPath;
    }

    private void OnDestroy()
    {
        // The bundle is null when its download failed or has not finished.
        if (bundle != null)
        {
            bundle.Unload(true);
        }
    }
}
