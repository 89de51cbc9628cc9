/*
 * Turns a login-check URL into exactly one LoginSuccessEventArgs. The lambda handed to Game.Invoke
 * creates the FDownloadTask on its first call. It returns false while the download is unfinished
 * and true once it has called result. A download error, or a non-empty Error in the
 * GameServerStatus parsed from the UTF-8 body, gives IsSucess false with that message. Otherwise
 * Status carries the parsed server status.
 */
using System;
using System.Text;
using AdvGame;
using UnityEngine;

namespace Assets.Script.LoginProxy
{
    /// <summary>
    /// Asks the login web service about a platform login and reports its answer (the server list or
    /// the error) as the proxies' login result.
    /// </summary>
    static class LoginCheck
    {
        public static void Run(string loginCheck, Action<LoginSuccessEventArgs> result)
        {
            // The lambda captures this variable and tests it for null, so a single download serves
            // all the lambda's calls.
            FDownloadTask task = null;
            Game.Invoke(k =>
            {
                if (task == null)
                {
                    task = new FDownloadTask(loginCheck);
                }
                if (!task.IsDone)
                {
                    return false;
                }
                if (!string.IsNullOrEmpty(task.ErrorMessage))
                {
                    Debug.LogError(task.ErrorMessage);
                    result(new LoginSuccessEventArgs { ErrorMsg = task.ErrorMessage, IsSucess = false });
                    return true;
                }
                GameServerStatus status = GameServerStatus.FromXmlString(Encoding.UTF8.GetString(task.Bytes));
                if (string.IsNullOrEmpty(status.Error))
                {
                    result(new LoginSuccessEventArgs { IsSucess = true, Status = status });
                }
                else
                {
                    result(new LoginSuccessEventArgs { ErrorMsg = status.Error, IsSucess = false });
                }
                return true;
            });
        }
    }
}
