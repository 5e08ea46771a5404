// Stand-in of the Unity engine's web requests and asset bundles: real HTTP and real decoding,
// written from what the museum's scripts call; not Unity's own code. Relative URLs resolve against
// Application.absoluteURL (the page); Engine.HostMap sends a named host to an origin on this
// machine; a host that is neither mapped nor local is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>A setting: host name → origin on this machine (for example http://127.0.0.1:5000).</summary>
        public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal static Uri Resolve(string url)
        {
            var uri = new Uri(new Uri(Application.absoluteURL), url);
            if (!HostMap.TryGetValue(uri.Host, out string origin)) return uri;
            return new Uri(new Uri(origin), uri.PathAndQuery);
        }
    }

    /// <summary>The stand-in's bundle format: a zip archive whose entries are the assets.</summary>
    public class AssetBundle : Object
    {
        /// <summary>The files of the bundles loaded from a file and not unloaded yet.</summary>
        internal static readonly HashSet<string> loadedFiles = new HashSet<string>();
        Dictionary<string, byte[]> entries;
        string file;

        internal static AssetBundle FromBytes(byte[] data, string name)
        {
            using var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
            var bundle = new AssetBundle { name = name, entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase) };
            foreach (ZipArchiveEntry e in zip.Entries.Where(e => e.Name != ""))
            {
                using var s = e.Open();
                var copy = new MemoryStream();
                s.CopyTo(copy);
                bundle.entries[Path.GetFileNameWithoutExtension(e.Name)] = copy.ToArray();
            }
            return bundle;
        }

        /// <summary>Null when the file is missing, or while a bundle of the same file is still loaded.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string file = Path.GetFullPath(path);
            if (loadedFiles.Contains(file))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            loadedFiles.Add(file);
            AssetBundle bundle = FromBytes(File.ReadAllBytes(path), Path.GetFileName(path));
            bundle.file = file;
            return bundle;
        }

        /// <summary>An image entry as a Texture2D; a GameObject entry as a prefab (an empty object); null when missing.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            if (entries == null || !entries.TryGetValue(name, out byte[] data)) return null;
            if (typeof(T) == typeof(GameObject)) return Engine.Prefab(new GameObject(name)) as T;
            // Any other asset type gives null here, unlike Unity, which also loads types such as
            // audio clips and materials from a bundle.
            if (typeof(T) != typeof(Texture2D)) return null;
            var texture = new Texture2D(2, 2) { name = name };
            return texture.LoadImage(data) ? texture as T : null;
        }

        /// <summary>
        /// The argument is ignored. Textures and prefabs that were already loaded stay in place
        /// here, unlike Unity, which destroys them when the argument is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            entries = null;
            if (file != null) loadedFiles.Remove(file);
        }
    }

    public class WWW : IDisposable
    {
        readonly UnityWebRequest request;
        readonly UnityWebRequestAsyncOperation operation;

        public WWW(string url)
        {
            request = new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() };
            operation = request.SendWebRequest();
        }

        public bool isDone => operation.isDone;
        public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(request.downloadHandler.data ?? new byte[0]);
        public void Dispose() => request.Dispose();
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        byte[] body;
        string contentType;
        Dictionary<string, string> headers;

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public int timeout { get; set; }
        public int redirectLimit { get; set; } = 32;
        public bool useHttpContinue { get; set; } = true;
        /// <summary>
        /// Stored but never read, so it has no effect in this stub, unlike Unity, where it turns on
        /// chunked transfer encoding for the upload.
        /// </summary>
        public bool chunkedTransfer { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public ulong downloadedBytes { get; private set; }

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields) => new UnityWebRequest(uri, "POST")
        {
            downloadHandler = new DownloadHandlerBuffer(),
            body = Encoding.UTF8.GetBytes(string.Join("&", formFields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")))),
            contentType = "application/x-www-form-urlencoded",
        };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            Task.Run(() =>
            {
                try { Perform(); }
                finally { operation.done = true; }
            });
            return operation;
        }

        void Perform()
        {
            try
            {
                Uri target = Engine.Resolve(url);
                if (!target.IsLoopback) throw new HttpRequestException("Cannot resolve destination host");
                using var handler = new SocketsHttpHandler { AllowAutoRedirect = redirectLimit != 0, MaxAutomaticRedirections = Math.Max(1, redirectLimit) };
                using var client = new HttpClient(handler) { Timeout = timeout > 0 ? TimeSpan.FromSeconds(timeout) : System.Threading.Timeout.InfiniteTimeSpan };
                var message = new HttpRequestMessage(new HttpMethod(method), target);
                message.Headers.ExpectContinue = useHttpContinue && body != null;
                if (body != null)
                {
                    message.Content = new ByteArrayContent(body);
                    message.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(contentType);
                }
                using HttpResponseMessage response = client.Send(message);
                byte[] data = response.Content.ReadAsByteArrayAsync().Result;
                responseCode = (long)response.StatusCode;
                downloadedBytes = (ulong)data.Length;
                headers = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key, h => string.Join(", ", h.Value));
                if (!response.IsSuccessStatusCode)
                {
                    result = Result.ProtocolError;
                    error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
                else result = Result.Success;
                try { downloadHandler?.Receive(data, target, result == Result.Success); }
                catch (Exception e)
                {
                    result = Result.DataProcessingError;
                    error = e.Message;
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e is TaskCanceledException ? "Request timeout" : e.InnerException?.Message ?? e.Message;
            }
        }

        /// <summary>Null when no response came.</summary>
        public Dictionary<string, string> GetResponseHeaders() => headers;
        /// <summary>Releases the request with its download handler, which can't be read afterwards.</summary>
        public void Dispose() => downloadHandler = null;
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; }
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
        public bool isDone { get; private set; }

        internal void Receive(byte[] bytes, Uri from, bool success)
        {
            data = bytes;
            if (success) Process(bytes, from);
            isDone = true;
        }

        internal virtual void Process(byte[] bytes, Uri from) { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        public AudioClip audioClip { get; private set; }
        /// <summary>
        /// Both arguments are ignored. Process always decodes the body as MPEG audio, unlike Unity,
        /// which uses audioType to choose the decoder.
        /// </summary>
        public DownloadHandlerAudioClip(string url, AudioType audioType) { }

        /// <summary>The clip takes its name from the file and its length from the decoded MPEG audio.</summary>
        internal override void Process(byte[] bytes, Uri from)
        {
            using var mpeg = new NLayer.MpegFile(new MemoryStream(bytes));
            audioClip = new AudioClip { name = Path.GetFileNameWithoutExtension(from.AbsolutePath), length = (float)mpeg.Duration.TotalSeconds };
        }

        public static AudioClip GetContent(UnityWebRequest www) => ((DownloadHandlerAudioClip)www.downloadHandler).audioClip;
    }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        public AssetBundle assetBundle { get; private set; }

        internal override void Process(byte[] bytes, Uri from) =>
            assetBundle = AssetBundle.FromBytes(bytes, Path.GetFileName(from.AbsolutePath));

        public static AssetBundle GetContent(UnityWebRequest www) => ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) =>
            new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAudioClip(uri, audioType) };
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) =>
            new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAssetBundle() };
    }
}
