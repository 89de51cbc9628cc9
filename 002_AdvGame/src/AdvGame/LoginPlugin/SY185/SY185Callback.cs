/*
 * Turns the SDK's JSON login message into SY185Game's static UserId and Token, then starts the
 * server check through the shared instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AdvGame.LoginPlugin.SY185
{
    class SY185Callback : MonoBehaviour
    {
        /// <summary>
        /// The 185SY SDK's login answer, {"userid": ..., "token": ...}, handed to SY185Game's login check.
        /// </summary>
        public void login_success(string msg)
        {
            // Both keys must be present, since the dictionary indexer throws otherwise.
            var jsonObject = MiniJSON.Json.Decode(msg) as Dictionary<string, object>;
            SY185Game.UserId = jsonObject["userid"].ToString();
            SY185Game.Token = jsonObject["token"].ToString();
            SY185Game.Instance.DoLogin(SY185Game.UserId, SY185Game.Token);
        }
    }
}
