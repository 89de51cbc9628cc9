using System.Collections.Generic;
using System.Threading;
using AdvGame;
using UnityEngine;

namespace Assets.Script.LoginProxy
{
    partial class TencentGame
    {
        /// <summary>
        /// Sends payUrl to the pay web service; while that fails it is sent again after the waits
        /// in intervalTime (seconds), then given up.
        /// </summary>
        private void onTime()
        {
            requestNum = -1;
            SendPayUrl();
        }

        private void SendPayUrl()
        {
            string url = payUrl;
            int wait = requestNum < 0 ? 0 : intervalTime[requestNum] * 1000;
            FDownloadTask task = null;
            Game.Invoke(time =>
            {
                if (time < wait)
                {
                    return false;
                }
                if (task == null)
                {
                    task = new FDownloadTask(url);
                }
                if (!task.IsDone)
                {
                    return false;
                }
                if (!string.IsNullOrEmpty(task.ErrorMessage) && ++requestNum < intervalTime.Length)
                {
                    SendPayUrl();
                }
                return true;
            });
        }

        /// <summary>
        /// Reads url, with the cookie org_loc the balance service asks for, and waits for the answer text.
        /// </summary>
        private string ReceiveResponse(string url, string orgLoc)
        {
            using (WWW www = new WWW(url, null, new Dictionary<string, string> { { "Cookie", "org_loc=" + orgLoc } }))
            {
                while (!www.isDone)
                {
                    Thread.Sleep(10);
                }
                return www.text;
            }
        }
    }
}
