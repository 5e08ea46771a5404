/*
 * Lights up an object by turning on emission in the materials of the listed renderers, or dims it
 * by replacing their main colour, and shows a separate marker object in either case. Awake must
 * collect the materials before either toggle is used. Turning either effect off only disables
 * emission; the marker stays active and a shadow colour is not undone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Highlights / lowlight the selected object
/// </summary>
public class HighlightObject : MonoBehaviour
{
    [SerializeField]
    private List<Renderer> renderers;
    [SerializeField]
    private GameObject objectToHighlight;
    private List<Material> materials;
    [SerializeField]
    private Color highlightColor = Color.green;
    [SerializeField]
    private Color shadowColor = Color.gray;

    private void Awake()
    {
        materials = new List<Material>();

        foreach (Renderer renderer in renderers)
        {
            // Reading renderer.materials gives this renderer's own material instances, so the
            // changes don't reach other objects sharing the material.
            materials.AddRange(new List<Material>(renderer.materials));
        }

        if (objectToHighlight == null)
        {
            // Without an assigned marker, a child named Highlight must exist; otherwise Find
            // returns null and this line throws.
            objectToHighlight = gameObject.transform.Find("Highlight").gameObject;
        }
    }

    /// <summary>
    /// Toggle the highlight
    /// </summary>
    /// <param name="val"></param>
    public void ToggleHighlight(bool val)
    {
        Debug.Log("Highlight object");
        if (val)
        {
            // A missing marker is ignored, so the material changes still run.
            try
            {
                objectToHighlight.SetActive(val);
            }
            catch (System.Exception) { }
            foreach (Material material in materials)
            {
                Debug.Log("Highlight object - emmision on");
                material.EnableKeyword("_EMISSION");
                material.SetColor("_EmissionColor", highlightColor);
            }
        }
        else
        {
            foreach (Material material in materials)
            {
                material.DisableKeyword("_EMISSION");
            }
            Debug.Log("Highlight object - emmision off");
        }
    }

    /// <summary>
    /// Toggle the shadow
    /// </summary>
    /// <param name="val"></param>
    public void ToggleShadow(bool val)
    {
        Debug.Log("Shadow object");
        if (val)
        {
            try
            {
                objectToHighlight.SetActive(val);
            }
            catch (System.Exception) { }
            foreach (Material material in materials)
            {
                Debug.Log("Shadow object - emmision on");
                // The main colour is replaced with the shadow colour. ToggleShadow(false) only
                // disables emission, so this colour stays.
                material.color = shadowColor;             
            }
        }
        else
        {
            foreach (Material material in materials)
            {
                material.DisableKeyword("_EMISSION");
            }
            Debug.Log("Shadow object - emmision off");
        }
    }


    public void shadowObject()
    {
        // Emission is cleared first so only the shadow colour shows.
        ToggleHighlight(false);
        ToggleShadow(true);
    }
}
