/*
 * Pairs an ActiveRecord with its GetActiveRewardResults outcome. Result can only be set inside
 * this assembly.
 */
using System;
using Adventure.Client.Entity.GameActive;

namespace Adventure.Client.Logic.Controller.GameActive
{
    public class GetActiveRewardResultEventArgs:EventArgs
    {
        public ActiveRecord Active { get; set; }
        public GetActiveRewardResults Result { get; internal set; }

    }
}
