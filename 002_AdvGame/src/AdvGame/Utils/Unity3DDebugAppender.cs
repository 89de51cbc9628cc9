/*
 * Routes log entries to the Unity console with a level prefix, and for errors also reports the
 * text to the server or a web endpoint. Write filters by Level, then pushes each entry into a
 * static queue shared by all instances. The caller that finds no drain running takes the s_IsLock
 * flag and keeps printing queued batches until the queue is empty, while other callers just
 * enqueue and return. InternalWriteLine does the formatting, the prefixing and the choice of Unity
 * log call.
 */
using System;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using System.Collections.Generic;
using System.Text;
using DogSE.Library.Log;
using Debug = UnityEngine.Debug;

namespace AdvGame.Utils
{
    /// <summary>
    /// 输出日志到Unity3D控制台的 Object
    /// </summary>
    public class Unity3DDebugAppender : ILogAppender
    {
        #region Fields

        /// <summary>
        /// Entries whose MessageFlag compares below this value are dropped before queuing; the
        /// default is Info.
        /// </summary>
        private LogMessageType level = LogMessageType.Info;
        //将信息存入内存等待写
        private static readonly Queue<LogInfo> s_LogInfoQueue = new Queue<LogInfo>();
        //用于保护打印队列的锁
        private static readonly object s_LockLogInfoQueue = new object();
        //是否已经锁定正在写
        private static volatile bool s_IsLock;

        #endregion


        #region ILogAppender 成员

        public void Write(DogSE.Library.Log.LogInfo info)
        {
            if (info.MessageFlag < level) { return; }

            // True only for the caller that flipped s_IsLock from false to true inside the lock;
            // that caller becomes the one drainer.
            bool isLocker = false;

            lock (s_LockLogInfoQueue)
            {
                s_LogInfoQueue.Enqueue(info);
                if (!s_IsLock)
                {
                    isLocker = s_IsLock = true;
                }
            }

            // Another caller is already draining and will print the entry just queued when its
            // loop next takes a batch.
            if (!isLocker) { return; }
            while (true)
            {
                LogInfo[] tempLogInfo = null;

                // The queue is copied and cleared under the lock, so printing happens outside it
                // and other writers are not blocked. Clearing s_IsLock in the same lock as the
                // empty check means an entry enqueued afterwards finds the flag free and starts a
                // new drain.
                lock (s_LockLogInfoQueue)
                {
                    if (s_LogInfoQueue.Count > 0)
                    {
                        tempLogInfo = s_LogInfoQueue.ToArray();
                        s_LogInfoQueue.Clear();
                    }
                    else
                    {
                        s_IsLock = false;
                        break;
                    }
                }
                for (int i = 0; i < tempLogInfo.Length; i++)
                {
                    LogInfo temp = tempLogInfo[i];
                    // With no parameters the format string is printed as-is, so literal braces
                    // survive.
                    if (temp.Parameter == null)
                    {
                        InternalWriteLine(temp.MessageFlag, temp.Format);
                    }
                    else
                    {
                        try
                        {
                            InternalWriteLine(temp.MessageFlag, temp.Format, temp.Parameter);
                        }
                        catch (FormatException)
                        {
                            InternalWriteLine(temp.MessageFlag, temp.Format);
                        }
                    }
                }
            }
        }

        public LogMessageType Level
        {
            get { return level; }
            set { level = value; }
        }

        #endregion

        #region Private Methods

        private static void InternalWriteLine(LogMessageType messageFlag, string strFormat)
        {
            // Flags not listed in the switch keep a carriage-return prefix.
            string message = "\r";

            switch (messageFlag)
            {
                case LogMessageType.None:
                    message = "[NONE]: ";
                    break;
                case LogMessageType.Status:
                    message = "[STATUS]: ";
                    break;
                case LogMessageType.Sql:
                    message = "[SQL]: ";
                    break;
                case LogMessageType.Info:
                    message = "[INFO]: ";
                    break;
                case LogMessageType.Notice:
                    message = "[NOTICE]: ";
                    break;
                case LogMessageType.Warning:
                    message = "[WARNING]: ";
                    break;
                case LogMessageType.Debug:
                    message = "[DEBUG]: ";
                    break;
                case LogMessageType.Error:
                    message = "[ERROR]: ";
                    break;
                case LogMessageType.FatalError:
                    message = "[FATAL ERROR]: ";
                    break;
                case LogMessageType.Hack:
                    message = "[HACK]: ";
                    break;
                case LogMessageType.Load:
                    message = "[LOAD]: ";
                    break;
            }

            if (messageFlag == LogMessageType.Error)
            {
                string export_msg = message + strFormat;
                Debug.LogError(export_msg);
                // Errors go to the server through the game connection when it is up. Otherwise, if
                // EnableWebLogReport is set, the text is posted as an ex= form body with the
                // device's unique id in the query, run through Game.Invoke.
                if (GameCenter.Controller.Net.Connected)
                {
                    GameCenter.Controller.System.ClientException(export_msg);
                }
                else if (EnableWebLogReport)
                {
                    Game.Invoke((o) =>
                    {
                        FDownloadTask.PostData(
                            "http://s1.adv.example:8000/loginweb/ClientLog.aspx?pid=" + UnityEngine.SystemInfo.deviceUniqueIdentifier,
                            Encoding.UTF8.GetBytes("ex=" + strFormat));
                        return true;
                    }, null);
                }

            }

            else if (messageFlag == LogMessageType.Warning)
            {
                Debug.LogWarning(message + strFormat);
            }
            else
            {
                Debug.Log(message + strFormat);
            }
        }

        private static void InternalWriteLine(LogMessageType messageFlag, string strFormat, params object[] arg)
        {
            // string.Format throws FormatException on a mismatched pattern, which Write catches so
            // it can retry without parameters.
            InternalWriteLine(messageFlag, string.Format(strFormat, arg));
        }

        #endregion


        private static bool _enableWebLogReport = true;
        public static bool EnableWebLogReport
        {
            get { return _enableWebLogReport; }
            set { _enableWebLogReport = value; }
        }

        /// <summary>
        /// Posts an empty body to the client-log endpoint, with the given text appended as extra
        /// query parameters after the device id, run through Game.Invoke.
        /// </summary>
        public static void Report(string url)
        {
            Game.Invoke((o) =>
            {
                FDownloadTask.PostData(
                    "http://s1.adv.example:8000/loginweb/ClientLog.aspx?pid=" + UnityEngine.SystemInfo.deviceUniqueIdentifier + "&" + url,
                    null); return true;
            }, null);
        }
    }
}
