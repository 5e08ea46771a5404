// Stand-in of the Unity engine's built-in components (camera, audio, video, animation, rendering,
// UI, event system) and the few outside names the scripts use (standard assets, TMPro,
// StarterAssets): state only, no output. Written from what the museum's scripts call; not Unity's
// own code.
using System.Collections.Generic;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main => (Camera)Engine.objects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
            .SelectMany(go => go.components).FirstOrDefault(c => c is Camera cam && cam.enabled);

        /// <summary>A point in front of the camera at depth z (the centre of the view: the stand-in draws no frustum).</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position) => transform.position + transform.forward * position.z;
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, transform.forward);
    }

    public enum AudioType { UNKNOWN, MPEG, WAV, OGGVORBIS }

    public class AudioClip : Object
    {
        /// <summary>The clip's length in seconds.</summary>
        public float length { get; internal set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays a clip in game time: isPlaying turns false once the clip has played to its end.</summary>
    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float end, left;
        public AudioClip clip;
        public bool isPlaying => playing && !paused && Time.time < end;

        /// <summary>Plays the clip from its start; with no clip, nothing plays.</summary>
        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            end = Time.time + clip.length;
        }
        public void Play(ulong delay) => Play();
        public void Pause()
        {
            if (!playing || paused) return;
            paused = true;
            left = end - Time.time;
        }
        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            end = Time.time + left;
        }
        public void Stop() => playing = paused = false;
    }

    /// <summary>Records the clip that plays (only on an active object, as in Unity).</summary>
    public class Animation : Behaviour
    {
        public string lastPlayed { get; private set; }
        public bool Play(string animation)
        {
            if (!isActiveAndEnabled) return false;
            lastPlayed = animation;
            return true;
        }
    }

    public class Animator : Behaviour
    {
        public string lastPlayed { get; private set; }
        public void Play(string stateName) => lastPlayed = stateName;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { RGBA32, RGB24, ARGB32, DXT1, DXT5 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        /// <summary>Decodes a PNG or JPEG image into the texture, taking its size.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }

    public class Material : Object
    {
        readonly HashSet<string> keywords = new HashSet<string>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Color color = Color.white;
        public Texture mainTexture;

        public Material() { name = "Default-Material"; }
        public Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
            mainTexture = source.mainTexture;
            keywords.UnionWith(source.keywords);
            foreach (var pair in source.colors) colors[pair.Key] = pair.Value;
        }

        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : default;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    /// <summary>Holds materials; reading material or materials gives this renderer copies of its own, once.</summary>
    public class Renderer : Component
    {
        Material[] shared = { new Material() };
        bool own;
        public bool enabled = true;

        public Material sharedMaterial { get => shared[0]; set => shared[0] = value; }
        public Material[] sharedMaterials { get => shared; set { shared = value; own = false; } }
        public Material material { get => materials[0]; set => shared[0] = value; }
        public Material[] materials
        {
            get
            {
                if (!own) shared = shared.Select(m => new Material(m)).ToArray();
                own = true;
                return shared.ToArray();
            }
        }
    }

    public class MeshRenderer : Renderer { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => Engine.ActiveScene;
        public static Scene GetSceneAt(int index) => Engine.ActiveScene;
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class UIBehaviour : Behaviour { }

    public class Text : UIBehaviour
    {
        public string text = "";
        public Color color = new Color(0.2f, 0.2f, 0.2f);
    }

    public class RawImage : UIBehaviour
    {
        public Texture texture;
    }

    public class Toggle : UIBehaviour
    {
        public bool isOn;
    }

    public class ToggleGroup : UIBehaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position;
        public Vector2 pressPosition;
        public Vector2 scrollDelta;
        /// <summary>What the pointer was over when it went down.</summary>
        public RaycastResult pointerPressRaycast;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    /// <summary>Standard assets' first-person controller: the scripts only enable and disable it.</summary>
    public class FirstPersonController : UnityEngine.MonoBehaviour { }
}

/// <summary>Standard assets' pause menu: MenuOff closes it (its object is set inactive).</summary>
public class PauseMenu : UnityEngine.MonoBehaviour
{
    public void MenuOff() => gameObject.SetActive(false);
}

namespace TMPro { internal static class Namespace { } }
namespace StarterAssets { internal static class Namespace { } }
