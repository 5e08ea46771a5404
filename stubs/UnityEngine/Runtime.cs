// Stand-in of the Unity engine's runtime services (Time, Input, Cursor, Debug, Application, Screen,
// ScreenCapture), written from what the museum's scripts call; not Unity's own code.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static int captureFramerate { get; set; }

        internal static void Reset()
        {
            deltaTime = time = 0;
            frameCount = captureFramerate = 0;
        }

        internal static void Advance(float step)
        {
            deltaTime = captureFramerate > 0 ? 1f / captureFramerate : step;
            time += deltaTime;
            frameCount++;
        }
    }

    public enum KeyCode
    {
        None, Escape, LeftShift, RightShift, Space, Return,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    /// <summary>Input as the host's part sets it (Engine.SetKey, SetMouseButton, SetAxis, …); edges per frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseBefore = new bool[3], mousePressed = new bool[3];
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttons = new HashSet<string>();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>
        /// A name that does not parse as a KeyCode gives false in this stub, unlike Unity, which
        /// throws for an unknown key name.
        /// </summary>
        public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key);
        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mousePressed[button];
        /// <summary>
        /// An axis or button that was never set gives 0 or false here, unlike Unity, which throws
        /// for a name missing from the input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }

        internal static void SetMouseButton(int button, bool down) => mouse[button] = down;

        internal static void BeginFrame()
        {
            pressed.Clear();
            foreach (KeyCode k in held) if (!heldBefore.Contains(k)) pressed.Add(k);
            heldBefore.Clear();
            heldBefore.UnionWith(held);
            for (int i = 0; i < mouse.Length; i++)
            {
                mousePressed[i] = mouse[i] && !mouseBefore[i];
                mouseBefore[i] = mouse[i];
            }
        }

        internal static void Reset()
        {
            held.Clear(); heldBefore.Clear(); pressed.Clear();
            Array.Clear(mouse); Array.Clear(mouseBefore); Array.Clear(mousePressed);
            axes.Clear();
            buttons.Clear();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }

    public static partial class Engine
    {
        public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);
        public static void SetMouseButton(int button, bool down) => Input.SetMouseButton(button, down);
        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;
        public static void SetButton(string buttonName, bool down)
        {
            if (down) Input.buttons.Add(buttonName);
            else Input.buttons.Remove(buttonName);
        }
        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;
        public static void SetScroll(Vector2 delta) => Input.mouseScrollDelta = delta;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    /// <summary>Writes to the console.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        /// <summary>A setting: by default the folder StreamingAssets of the working directory.</summary>
        public static string streamingAssetsPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");

        /// <summary>A setting: the page's URL, which relative web requests resolve against.</summary>
        public static string absoluteURL { get; set; } = "https://vr-museum.example/vr-level/index.html";

        /// <summary>
        /// Only prints the URL in this stub, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 360;
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank image of the screen's size (the stand-in renders nothing); no folder is made.</summary>
        public static void CaptureScreenshot(string filename)
        {
            try
            {
                using var stream = File.Create(filename);
                // Writes JPEG data whatever the file name's extension is, unlike Unity, which
                // writes PNG.
                new ImageWriter().WriteJpg(new byte[Screen.width * Screen.height * 3], Screen.width, Screen.height, ColorComponents.RedGreenBlue, stream, 90);
            }
            catch (IOException e)
            {
                Debug.LogError("Screen capture to " + filename + " failed: " + e.Message);
            }
        }
    }
}
