/*
 * Creates one instance of the menu prefab when this component wakes.
 */
using UnityEngine;

public class MenuSceneLoader : MonoBehaviour {


    public GameObject menuUI;

    GameObject m_Go;

    void Awake()
    {
        // Null on a fresh component, so each component makes one copy.
        if (m_Go == null)
        { 
            m_Go = GameObject.Instantiate(menuUI);
        } 
    }
}
