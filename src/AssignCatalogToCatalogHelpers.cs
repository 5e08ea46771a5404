using System.Runtime.InteropServices;
using UnityEngine;

public class AssignCatalogToCatalogHelpers : MonoBehaviour
{
    string url = "stamps.html#stamp";
    string lang;

    [DllImport("__Internal", EntryPoint = "OpenNewTab")]
    private static extern void OpenNewTab(string url);

    // Start is called before the first frame update
    void Start()
    {
        lang = "gr";
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void loadCatalog(string lang)
    {
        this.lang = lang;
        url = "../" + this.lang +"_" + "stamps.html#stamp" + this.transform.name;
      
    }

    public void openCatalog()
    {
        Debug.Log("Open Catalog: " + url);
        OpenNewTab(url);
    }
}
