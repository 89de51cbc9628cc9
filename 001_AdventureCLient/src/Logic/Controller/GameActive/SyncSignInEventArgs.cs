/*
 * Carries the next reward time and a SignInDay status array, which stays null unless assigned.
 */
using System;
using Adventure.Client.Entity.GameActive;

namespace Adventure.Client.Logic.Controller.GameActive
{
    public class SyncSignInEventArgs:EventArgs
    {
        public DateTime NextRewardTime { get; set; }
        public SignInDay[] Status { get; set; }
    }
}
