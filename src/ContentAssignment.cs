/*
 * Holds one exhibit's bilingual titles and descriptions, image, url and tags array (five entries
 * by default), and picks a UI template for it. Start copies the language flags from
 * ConfigurationAndParameters. Before Start both flags are false, so both getters fall back to the
 * scene object named "CanvasUI-Template".
 */
using Data;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ContentAssignment : MonoBehaviour
{
    public int id;
    /// <summary>
    /// new hides the inherited Object.name, so this field is separate from the GameObject's own
    /// name.
    /// </summary>
    public new string name;
    public GameObject ConfigurationAndParameters;
    public TagsGRDefault[] tags = new TagsGRDefault[5];
    public GameObject GR_Preferred_UI_template;
    public GameObject EN_Preferred_UI_template;
    public string TitleEN;
    public string TitleGR;
    public string DescriptionEN;
    public string DescriptionGR;
    public Texture2D image;
    public string url;

    public bool EN;
    public bool GR;

    // Start is called before the first frame update
    void Start()
    {
        EN = ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageEN;
        GR = ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageGR;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// GR is checked before EN, so with both set the Greek template is returned, even if that field
    /// is null.
    /// </summary>
    public GameObject getPreferredUITemplate()
    {
        if (GR)
        {
            return GR_Preferred_UI_template;
        }
        else if (EN)
        {
            return EN_Preferred_UI_template;
        }

        return GameObject.Find("CanvasUI-Template");
    }
    public GameObject getSuitableUITemplate()
    {
        int con1 = 0;
        int con2 = 0;
        int con3 = 0;

        GameObject default_ui = GameObject.Find("CanvasUI-Template");

        if (!GR)
        {
            con1 = 10;
        }

        // con2 and con3 stay 0 and con1 is 10 only when GR is false. This gives the key
        // "10-0-0-Desc" without Greek and "0-0-0-Desc" with it.
        String canvas_ui_type = con1.ToString() + "-" + con2.ToString() + "-" + con3.ToString() + "-Desc";

        Debug.Log("CanvasUI-Template_Type_[" + canvas_ui_type + "]");
        GameObject suitable_ui_template = GameObject.Find("CanvasUI-Template_Type_[" + canvas_ui_type + "]");

        if (suitable_ui_template != null)
        {
            Debug.Log("CanvasUI-Template_Type_[" + canvas_ui_type + "] is found!");
            return suitable_ui_template;
        }
        else
        {
            // Used when no active object carries the composed name.
            return default_ui;
        }
    }
}
