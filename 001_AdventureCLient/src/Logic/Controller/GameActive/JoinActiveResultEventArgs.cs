/*
 * Pairs an ActiveRecord with a boolean join outcome. Both properties are publicly settable.
 */
using System;
using Adventure.Client.Entity.GameActive;

namespace Adventure.Client.Logic.Controller.GameActive
{
    public class JoinActiveResultEventArgs:EventArgs
    {
        public ActiveRecord Active { get; set; }
        public bool Result{ get; set; }
    }


}
