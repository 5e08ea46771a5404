/*
 * Shows either the EN or the GR child of this stand, according to the language flags on the
 * ConfigurationAndParameters object.
 */
using UnityEngine;

public class InformationStandLanguageLoadContent : MonoBehaviour
{
    public GameObject ConfigurationAndParameters;

    // Start is called before the first frame update
    void Start()
    {
        showSelectedLanguage();

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void showSelectedLanguage()
    {
        
        if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageEN == true)
        {
            transform.Find("EN").gameObject.SetActive(true);
            transform.Find("GR").gameObject.SetActive(false);
        }

        // The checks are independent: if both flags are true, GR wins; if neither is, the children
        // stay as they are.
        if (ConfigurationAndParameters.GetComponent<ConfigurationAndParameters>().LanguageGR == true)
        {
            transform.Find("EN").gameObject.SetActive(false);
            transform.Find("GR").gameObject.SetActive(true);
        }
    }
}
