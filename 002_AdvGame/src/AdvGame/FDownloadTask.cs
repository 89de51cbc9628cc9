using System;
using UnityEngine;

namespace AdvGame
{
    /// <summary>
    /// A download through WWW, polled each frame; a timeout (seconds, 0 = none) ends it with an error.
    /// </summary>
    public class FDownloadTask : IDisposable
    {
        private readonly DateTime m_start = DateTime.Now;
        private readonly int m_timeout;

        public WWW WWW { get; private set; }

        public FDownloadTask(string url)
            : this(url, 0)
        {
        }

        public FDownloadTask(string url, int timeout)
        {
            m_timeout = timeout;
            WWW = new WWW(LocalAddress(url));
        }

        private bool IsTimeout
        {
            get { return m_timeout > 0 && !WWW.isDone && (DateTime.Now - m_start).TotalSeconds > m_timeout; }
        }

        public bool IsDone
        {
            get { return WWW.isDone || IsTimeout; }
        }

        public string ErrorMessage
        {
            get { return IsTimeout ? "timeout: " + WWW.url : WWW.error; }
        }

        public byte[] Bytes
        {
            get { return WWW.bytes; }
        }

        public void Dispose()
        {
            WWW.Dispose();
        }

        /// <summary>
        /// Posts data (or nothing) to url without waiting for the answer.
        /// </summary>
        public static void PostData(string url, byte[] data)
        {
            new WWW(LocalAddress(url), data);
        }

        /// <summary>
        /// ADVENTURE_SERVER (host:port), when set, replaces the host of every http address.
        /// </summary>
        private static string LocalAddress(string url)
        {
            string server = Environment.GetEnvironmentVariable("ADVENTURE_SERVER");
            if (string.IsNullOrEmpty(server) || !url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                return url;
            Uri uri = new Uri(url);
            return uri.Scheme + "://" + server + uri.PathAndQuery;
        }
    }
}
