using UnityEngine;

/// <summary>
/// GameObject.Find only sees active objects, so each object is kept once it has been found, to be
/// turned on again after it was turned off here.
/// </summary>
public static class FPSAndCameraController_v01
{
    static GameObject fps, mainCamera;
    static GameObject FPS => fps ? fps : fps = GameObject.Find(Parameters.FPSName);
    static GameObject MainCamera => mainCamera ? mainCamera : mainCamera = GameObject.Find(Parameters.MainCameraName);

    public static void activateFPS()
    {
        FPS.SetActive(true);
        disableCamera();
    }
    public static void activateCamera()
    {
        MainCamera.SetActive(true);
        disableFPS();
    }
    private static void disableFPS()
    {
        FPS.SetActive(false);
    }
    private static void disableCamera()
    {
        MainCamera.SetActive(false);
    }
}
