// Stand-in for the Unity engine: Resources (text files from a folder, blank placeholders for art), TextAsset, WWW (real HTTP).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Resources reads text files from a folder under Root, caching each loaded asset by path and
    /// type, and gives blank placeholders for everything else; WWW makes real HTTP or file
    /// requests, and its results block until the request ends.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }
        public string text => Encoding.UTF8.GetString(data);
    }

    public class AsyncOperation : YieldInstruction { }

    // Load(path): a file Root/<path>.<any extension> is a TextAsset; anything else is a blank placeholder asset
    // (a GameObject template for prefabs, the component on such a template for component types, an empty asset otherwise).
    public static class Resources
    {
        public static string Root { get; set; } = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        static string FindFile(string path)
        {
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            if (File.Exists(full)) return full;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out var o) && o) return o;
            var file = FindFile(path);
            if (file != null && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(File.ReadAllBytes(file), Path.GetFileName(path));
            else if (type == typeof(TextAsset) || type.IsAbstract && type != typeof(Object)) o = null;
            else if (type == typeof(Object) || type == typeof(GameObject)) o = GameObject.CreateAsset(Path.GetFileName(path));
            else if (typeof(Component).IsAssignableFrom(type)) { var go = GameObject.CreateAsset(Path.GetFileName(path)); o = go.GetComponent(type) ?? go.AddComponent(type); }
            else { o = (Object)Activator.CreateInstance(type, true); o.name = Path.GetFileName(path); }
            cache[(path, type)] = o;
            return o;
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Root, path);
            // Only text files come back here, so a folder of prefabs or textures gives an empty
            // array, unlike Unity, which loads assets of every type.
            if (!type.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f)
                .Select(f => (Object)new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f))).ToArray();
        }
        /// <summary>
        /// Does nothing here, unlike Unity, which frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    // Makes the request at once on the thread pool; isDone turns true when it ends. Reading a result waits for the end.
    // Requests to one server go over one connection, one after another in the order they were made, so that a server sees a
    // purchase before the clan creation that the game sends on another connection right after it.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { MaxConnectionsPerServer = 1 });
        readonly Task task;
        byte[] body = new byte[0];
        string err;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            task = url.StartsWith("file://") ? Task.Run(() => ReadFile(url.Substring(7))) : Fetch(url, postData, headers);
        }

        void ReadFile(string path)
        {
            try { body = File.ReadAllBytes(path); } catch (Exception e) { err = "Couldn't open file " + path + ": " + e.Message; }
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (var h in headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                        {
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                using var resp = await client.SendAsync(req).ConfigureAwait(false);
                body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!resp.IsSuccessStatusCode)
                {
                    // The standard phrase for the code ("404 Not Found", "502 Bad Gateway"), whatever the server wrote.
                    var phrase = resp.StatusCode.ToString();
                    err = (int)resp.StatusCode + " " + (char.IsDigit(phrase[0]) ? resp.ReasonPhrase : Regex.Replace(phrase, "(?<=[a-z])(?=[A-Z])", " "));
                }
            }
            catch (Exception e) { err = Describe(e); }
        }

        // Transport failures worded as the engine's network layer words them.
        static string Describe(Exception e)
        {
            if (e is TaskCanceledException || e is TimeoutException) return "The request timed out";
            for (var x = e; x != null; x = x.InnerException)
                if (x is SocketException s)
                    switch (s.SocketErrorCode)
                    {
                        case SocketError.ConnectionRefused: return "couldn't connect to host";
                        case SocketError.HostNotFound: case SocketError.NoData: case SocketError.TryAgain: return "Could not resolve host";
                        case SocketError.ConnectionReset: return "Recv failure: Connection was reset";
                        case SocketError.TimedOut: return "The request timed out";
                    }
            return e.InnerException?.Message ?? e.Message;
        }

        void Wait() { try { task.Wait(); } catch (AggregateException) { } }
        public bool isDone => task.IsCompleted;
        public string error { get { Wait(); return err; } }
        public byte[] bytes { get { Wait(); return body; } }
        public string text { get { Wait(); return Encoding.UTF8.GetString(body); } }
        /// <summary>
        /// Always a blank 8×8 texture whatever the body holds, unlike Unity, which decodes the
        /// downloaded image.
        /// </summary>
        public Texture2D texture { get { Wait(); return new Texture2D(8, 8); } }
        /// <summary>
        /// An empty clip, not one decoded from the body as Unity does.
        /// </summary>
        public AudioClip GetAudioClip() { Wait(); return new AudioClip(); }
        public void Dispose() { }
    }
}
