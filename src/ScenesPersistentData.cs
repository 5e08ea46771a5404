/*
 * Static fields outlive scene loads, carrying user pose, language, platform and initial-menu state
 * between scenes.
 */
using UnityEngine;

public static class ScenesPersistentData
{
    public static Vector3 userPosition;
    public static Quaternion userRotation;

    public static bool showInitialMenu = true;

    public static bool languageGR = true;
    public static bool languageEN = false;

    public static bool isMobile = false;

    public static bool registeredUser = false;
}
