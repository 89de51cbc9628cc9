using System;
using AdvGame;

namespace Assets.Script.LoginProxy
{
    /// <summary>
    /// Outcome of a platform login: the server list on success, the error text otherwise.
    /// </summary>
    public class LoginSuccessEventArgs : EventArgs
    {
        public bool IsSucess { get; set; }
        public string ErrorMsg { get; set; }
        public GameServerStatus Status { get; set; }
    }
}
