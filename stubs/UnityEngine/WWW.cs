// Stand-in for the Unity engine's WWW downloader: reads file:// paths and http:// addresses for real, in the
// background; isDone, error, bytes and text as the engine gives them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// One download: GET, or POST when data is given.
    /// </summary>
    public class WWW : IDisposable
    {
        /// <summary>
        /// LoadFromCacheOrDownload ignores its version and caches nothing, unlike Unity, which
        /// keeps a downloaded asset bundle in its cache under that version and loads it from there
        /// later.
        /// </summary>
        private static readonly HttpClient s_http = new HttpClient();
        private readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        private readonly Task<byte[]> m_task;
        private string m_error;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            CancellationToken token = m_cancel.Token;
            m_task = Task.Run(() => Load(url, postData, headers, token));
        }

        public string url { get; private set; }

        public bool isDone { get { return m_task.IsCompleted; } }

        /// <summary>
        /// Null while loading and after a success; the failure's message otherwise.
        /// </summary>
        public string error { get { return isDone ? m_error : null; } }

        /// <summary>
        /// The data read (waits for the download to end); empty after a failure.
        /// </summary>
        public byte[] bytes { get { return m_task.Result; } }

        /// <summary>
        /// The data read as UTF-8 text, without a byte order mark.
        /// </summary>
        public string text
        {
            get
            {
                byte[] data = bytes;
                int skip = data.Length >= 3 && data[0] == 0xef && data[1] == 0xbb && data[2] == 0xbf ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        /// <summary>
        /// Asset bundles are not made for this host: there is none.
        /// </summary>
        public AssetBundle assetBundle { get { return null; } }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        /// <summary>
        /// threeD, stream and audioType are ignored, and the clip gets the raw downloaded bytes
        /// under the file name of the url, whereas Unity decodes the data by audioType.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return new AudioClip(Path.GetFileNameWithoutExtension(url), bytes);
        }

        public void Dispose()
        {
            if (!m_task.IsCompleted)
            {
                m_cancel.Cancel();
            }
        }

        private async Task<byte[]> Load(string address, byte[] postData, Dictionary<string, string> headers,
            CancellationToken token)
        {
            try
            {
                if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = address.Substring("file://".Length);
                    if (!File.Exists(path))
                    {
                        m_error = "Couldn't open file " + path;
                        return new byte[0];
                    }
                    return await File.ReadAllBytesAsync(path, token);
                }

                using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address))
                {
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> header in headers)
                        {
                            if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                            {
                                request.Content.Headers.Remove(header.Key);
                                request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                            }
                        }
                    }
                    using (HttpResponseMessage response = await s_http.SendAsync(request, token))
                    {
                        byte[] body = await response.Content.ReadAsByteArrayAsync(token);
                        if (!response.IsSuccessStatusCode)
                        {
                            m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                        return body;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                m_error = "aborted";
            }
            catch (Exception ex)
            {
                m_error = ex.Message;
            }
            return new byte[0];
        }
    }
}
