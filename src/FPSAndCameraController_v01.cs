using UnityEngine;

/// <summary>
/// GameObject.Find only sees active objects, so each object must still be active when it is looked
/// up here.
/// </summary>
public static class FPSAndCameraController_v01
{
    public static void activateFPS()
    {
        GameObject.Find(Parameters.FPSName).SetActive(true);
        disableCamera();
    }
    public static void activateCamera()
    {
        GameObject.Find(Parameters.MainCameraName).SetActive(true);
        disableFPS();
    }
    private static void disableFPS()
    {
        GameObject.Find(Parameters.FPSName).SetActive(false);
    }
    private static void disableCamera()
    {
        GameObject.Find(Parameters.MainCameraName).SetActive(false);
    }
}
