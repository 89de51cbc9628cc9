/*
 * Pairs the fight type byte with the decoded result, whose team Skills FightController has already
 * resolved.
 */
using Adventure.Client.Entity.Fight;
using System;

namespace Adventure.Client.Logic.Controller.Fight
{
    public class FightResultEventArgs : EventArgs
    {
        public FightType Type { get; set; }

        public FightResult Result { get; set; }
    }
}
