/*
 * Carries an invite-reward result type and a player count; both properties have public setters.
 */
using Adventure.Client.Entity.Friends;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class GetInviteRewardResultEventARgs : EventArgs
    {
        public GetInviteRewardResultTypes Result { get; set; }

        public int PlayerNum { get; set; }
    }
}
