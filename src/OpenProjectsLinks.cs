/*
 * Opens a browser tab for each of three flags set in the Inspector when openLink is called. The
 * flags are checked independently, so one call can open more than one tab.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class OpenProjectsLinks : MonoBehaviour
{
    [SerializeField] private bool holograms;
    [SerializeField] private bool quaraNor;
    [SerializeField] private bool peltanor;

    /// <summary>
    /// Bound through Unity's __Internal plugin import to a native function of the page.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "OpenNewTab")]
    private static extern void OpenNewTab(string url);

    public void openLink()
    {
        if (this.holograms)
            openHolograms();
        if (this.quaraNor)
            openvCorfu();
        if (this.peltanor)
            openccage();

    }

    private void openHolograms()
    {
        Debug.Log("Open holograms wesite");
        OpenNewTab("https://project-one.example/");
    }

    private void openvCorfu()
    {
        OpenNewTab("https://project-two.example/");
    }

    private void openccage()
    {
        OpenNewTab("https://_");
    }


}
