/*
 * Fills this panel's title and info texts whenever it is enabled. They come from the
 * ContentAssignment on the GameObject named exhibitName, in the language set on the
 * ConfigurationAndParameters object. It then colors the panel's texts by the name prefix of the
 * GameObject named stampName. Every element is reached by child name under "Lezanta", so those
 * names must match the panel hierarchy. loadTags builds a comma-separated tag line and shows the
 * headline for the active language.
 */
using Data;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CanvasShortInfoLoadContent : MonoBehaviour
{
    private string preUrl = "../";
    public GameObject ConfigurationAndParameters;

    /// <summary>
    /// Name of the scene GameObject whose name prefix picks the text color.
    /// </summary>
    public string stampName;
    public string exhibitName;
    public GameObject scrollTextAppearance;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        // The exhibit GameObject must exist, or GetComponent throws outside the try below. This
        // test only skips an exhibit without a ContentAssignment.
        if (GameObject.Find(exhibitName).GetComponent<ContentAssignment>())
        {
            if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageGR)
            {
                transform.Find("Lezanta").transform.Find("Title").GetComponent<Text>().text = GameObject.Find(exhibitName).GetComponent<ContentAssignment>().TitleGR;
                transform.Find("Lezanta").transform.Find("Info").GetComponent<Text>().text = GameObject.Find(exhibitName).GetComponent<ContentAssignment>().DescriptionGR;
            }
            // Tested separately from LanguageGR. If both flags are set, the English texts are
            // written second and win. If neither is set, the texts keep their previous values.
            if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageEN)
            {
                transform.Find("Lezanta").transform.Find("Title").GetComponent<Text>().text = GameObject.Find(exhibitName).GetComponent<ContentAssignment>().TitleEN;
                transform.Find("Lezanta").transform.Find("Info").GetComponent<Text>().text = GameObject.Find(exhibitName).GetComponent<ContentAssignment>().DescriptionEN;
            }
        }


        // Any exception while coloring, such as a missing stamp object or child, is swallowed.
        // Texts already colored keep the new color.
        try
        {

            Debug.Log(stampName);

            // new Color() is all zero, so a stamp name matching none of the four prefixes gives
            // transparent black text.
            Color editedColor = new Color();

            if (GameObject.Find(stampName).name.StartsWith("EnotitaA"))
            {
                // Channels are written on the 0–255 scale and divided into Unity's 0–1 range, e.g.
                // 178/255 ≈ 0.698.
                editedColor = new Color(178f / 255f, 88f / 255f, 10f / 255f);
            }
            else if (GameObject.Find(stampName).name.StartsWith("EnotitaB"))
            {
                editedColor = new Color(110f / 255f, 82f / 255f, 12f / 255f);
            }
            else if (GameObject.Find(stampName).name.StartsWith("EnotitaC"))
            {
                editedColor = new Color(155f / 255f, 28f / 255f, 32f / 255f);
            }
            else if (GameObject.Find(stampName).name.StartsWith("EnotitaD"))
            {
                editedColor = new Color(40f / 255f, 58f / 255f, 124f / 255f);
            }

            transform.Find("Lezanta").transform.Find("Name").GetComponent<Text>().color = editedColor;
            transform.Find("Lezanta").transform.Find("Info").GetComponent<Text>().color = editedColor;
            transform.Find("Lezanta").transform.Find("Title-Date").GetComponent<Text>().color = editedColor;

        }
        catch (System.Exception)
        {

        }
    }

    /// <summary>
    /// Greek text uses each tag's enum name. Otherwise the tag is cast to TagsΕΝ, which keeps its
    /// integer value, and that member's name is appended.
    /// </summary>
    void loadTags()
    {
        if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageGR)
        {
            transform.Find("Lezanta").transform.Find("Tags-placeholder").transform.Find("Tags-headline-GR").gameObject.SetActive(true);
            transform.Find("Lezanta").transform.Find("Tags-placeholder").transform.Find("Tags-headline-EN").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Lezanta").transform.Find("Tags-placeholder").transform.Find("Tags-headline-GR").gameObject.SetActive(false);
            transform.Find("Lezanta").transform.Find("Tags-placeholder").transform.Find("Tags-headline-EN").gameObject.SetActive(true);
        }
        // Both lines are reset to a single space, so output starts with a space and earlier tags
        // do not accumulate.
        transform.Find("Lezanta").transform.Find("Tags-placeholder").transform.Find("TagsGR").GetComponent<Text>().text = " ";
        transform.Find("Lezanta").transform.Find("Tags-placeholder").transform.Find("TagsEN").GetComponent<Text>().text = " ";
        for (int i=0; i < GameObject.Find(exhibitName).GetComponent<ContentAssignment>().tags.Length; i++)
        {
            if (GameObject.Find(exhibitName).GetComponent<ContentAssignment>().tags[i] != TagsGRDefault.NONE)
            {
                // Example: tags {A, NONE, B} in Greek give " A, B".
                if (i > 0)
                {
                    if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageGR)
                    {
                        transform.Find("Lezanta").transform.Find("Tags-placeholder").transform.Find("TagsGR").GetComponent<Text>().text += ", ";
                    }
                    else if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageEN)
                    {
                        transform.Find("Lezanta").transform.Find("Tags-placeholder").transform.Find("TagsEN").GetComponent<Text>().text += ", ";
                    }
                }
                if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageGR)
                {
                    transform.Find("Lezanta").transform.Find("Tags-placeholder").transform.Find("TagsGR").GetComponent<Text>().text += GameObject.Find(exhibitName).GetComponent<ContentAssignment>().tags[i].ToString();
                }
                else
                {
                    transform.Find("Lezanta").transform.Find("Tags-placeholder").transform.Find("TagsEN").GetComponent<Text>().text += (TagsΕΝ)GameObject.Find(exhibitName).GetComponent<ContentAssignment>().tags[i];
                }
            }
        }
    }
}
