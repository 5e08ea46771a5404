using UnityEngine;

public class CursorOn : MonoBehaviour
{
    GameObject fps;
    GameObject MenuUI;

    // Start is called before the first frame update
    void Start()
    {
        fps = GameObject.Find("FPSController");
        MenuUI = GameObject.Find("MenuUI");
        fps.SetActive(false);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            MenuUI.SetActive(false);
            fps.SetActive(true);
        }
    }
}
