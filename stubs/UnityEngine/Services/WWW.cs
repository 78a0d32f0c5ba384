// Stand-in for the Unity engine's WWW (UnityEngine), for running the scripts without Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// file:// reads the disk. http(s)://host/path reads $RALSARIO_WWW/host/path when that setting names a folder
    /// (a POST leaves its body beside it as "&lt;file&gt;.posted"), else makes the real request.
    /// The answer is ready at once but shows as done after a few frames, with progress rising.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        const int Frames = 4;
        readonly int startFrame;
        readonly byte[] data = new byte[0];
        readonly string failure;
        Texture2D tex;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            // The whole file read or request runs in this constructor and blocks the caller, where
            // Unity's WWW loads in the background.
            startFrame = Time.frameCount;
            try
            {
                string folder = Environment.GetEnvironmentVariable("RALSARIO_WWW");
                if (url.StartsWith("file://"))
                    data = Read(url.Substring(7), "Couldn't open file ");
                else if (!string.IsNullOrEmpty(folder))
                {
                    Uri uri = new Uri(url);
                    string path = Path.Combine(folder, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
                    if (postData != null && Directory.Exists(Path.GetDirectoryName(path)))
                        File.WriteAllBytes(path + ".posted", postData);
                    data = Read(path, "404 Not Found ");
                }
                else
                    data = Request(url, postData, headers);
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        static byte[] Read(string path, string error)
        {
            if (!File.Exists(path)) throw new Exception(error + path);
            return File.ReadAllBytes(path);
        }

        static byte[] Request(string url, byte[] postData, Dictionary<string, string> headers)
        {
            using (HttpClient client = new HttpClient())
            using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
            {
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (HttpResponseMessage response = client.Send(request))
                {
                    if (!response.IsSuccessStatusCode) throw new Exception((int)response.StatusCode + " " + response.ReasonPhrase);
                    MemoryStream m = new MemoryStream();
                    response.Content.ReadAsStream().CopyTo(m);
                    return m.ToArray();
                }
            }
        }

        public float progress { get { return Math.Min(1f, (float)(Time.frameCount - startFrame) / Frames); } }
        public bool isDone { get { return Time.frameCount - startFrame >= Frames; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(bytes);
                }
                return tex;
            }
        }

        /// <summary>
        /// Dispose does nothing here, where Unity's WWW aborts a running download and frees its
        /// data.
        /// </summary>
        public void Dispose() { }
    }
}
