/*
 * Shared names for scenes, the content folder and the scene objects that other scripts look up
 * with GameObject.Find.
 */
using UnityEngine;

public static class Parameters
{
    public static string[] Scenes = new string[]{ "01_VELBELIO-indexMenu_v01", "02_VELBELIO-Space_demo-v01", "03_VELBELIO-ViewStamps_v01" };
    public static string ContentFolder = "Museum-Content\\";
    public static string MainCameraName = "MainCamera";
    public static string FPSName = "FPSController";
    public static string FPSIIName = "FirstPersonCharacter";
}
