// Stand-in for the Unity engine: UI components, events, web requests for textures and the Android
// bridge, just as far as the game calls them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }
    public class Image : Graphic { public Sprite sprite; }
    public class RawImage : Graphic { public Texture texture; }
    public class Text : Graphic { public string text; }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }

    /// <summary>The Android bridge, just enough for the package manager: the installed packages are
    /// those that ANDROID_INSTALLED_PACKAGES lists, comma-separated (none by default).</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getPackageManager") return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
            if (methodName == "getLaunchIntentForPackage")
            {
                string[] installed = (Environment.GetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES") ?? "").Split(',');
                return installed.Contains((string)args[0]) ? (T)(object)new AndroidJavaObject("android.content.Intent") : default;
            }
            throw new InvalidOperationException(className + " has no method " + methodName);
        }
        /// <summary>
        /// Releases nothing here; Unity's Dispose frees the Java object reference it holds.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName) => fieldName == "currentActivity"
            ? (T)(object)new AndroidJavaObject("android.app.Activity")
            : throw new InvalidOperationException("No static field " + fieldName);
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Reads file:// URLs and local paths from disk and finishes on a later frame; other URLs fail, as there is no network.</summary>
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Only three of Unity's results; ProtocolError and DataProcessingError never arise in this
        /// stub.
        /// </summary>
        public enum Result { InProgress, Success, ConnectionError }
        public string url;
        public Result result { get; private set; }
        public string error { get; private set; }
        internal Texture2D texture;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation { webRequest = this };
            Host.Later(() =>
            {
                Uri uri = Uri.TryCreate(url, UriKind.Absolute, out Uri u) ? u : null;
                string path = uri == null ? url : uri.IsFile ? uri.LocalPath : null;
                if (path != null && File.Exists(path))
                {
                    // No image is read: the texture gets only the file's name, where Unity decodes
                    // the downloaded data into pixels.
                    texture = new Texture2D { name = Path.GetFileName(path) };
                    result = Result.Success;
                }
                else
                {
                    result = Result.ConnectionError;
                    error = path == null ? "Cannot resolve destination host" : "Cannot read " + path;
                }
                operation.Complete();
            });
            return operation;
        }
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest { url = uri };
    }

    public static class DownloadHandlerTexture
    {
        public static Texture2D GetContent(UnityWebRequest www) => www.texture;
    }
}
