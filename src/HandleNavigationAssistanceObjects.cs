using System.Collections.Generic;
using UnityEngine;

public class HandleNavigationAssistanceObjects : MonoBehaviour
{
    // The tag search finds only active objects, so the points hidden here are kept to be shown again.
    List<GameObject> hiddenPoints = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Sets every object currently found with the NavigationAssistancePoints tag, and those hidden
    /// here before, to active when flag is true, and inactive otherwise.
    /// </summary>
    public void showNavigationAssistancePoints(bool flag)
    {
        GameObject[] navigationAssistanceObjects = GameObject.FindGameObjectsWithTag("NavigationAssistancePoints");
        if (flag)
        {
            navigationAssistanceObjects = hiddenPoints.ToArray();
            hiddenPoints.Clear();
        }
        else
            hiddenPoints.AddRange(navigationAssistanceObjects);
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
