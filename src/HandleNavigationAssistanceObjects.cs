using UnityEngine;

public class HandleNavigationAssistanceObjects : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Sets every object currently found with the NavigationAssistancePoints tag to active when
    /// flag is true, and inactive otherwise.
    /// </summary>
    public void showNavigationAssistancePoints(bool flag)
    {
        GameObject[] navigationAssistanceObjects = GameObject.FindGameObjectsWithTag("NavigationAssistancePoints");
        for (int i=0; i<navigationAssistanceObjects.Length; i++)
        {
            if(flag)
            {
                navigationAssistanceObjects[i].SetActive(true);
            }
            else
            {
                navigationAssistanceObjects[i].SetActive(false);
            }
        }
    }
}
