/*
 * Event payloads for mining map actions. Each one pairs a server result enum with the values that
 * result comes with, such as coordinates, costs, counts or remaining time. Every class except
 * BuyDigQueueResultEventArgs has internal setters, so only this assembly fills them while
 * subscribers read them. BuyDigQueueResultEventArgs has public setters, so any code can change it.
 */
using System;
using Adventure.Client.Entity.Mining;

namespace Adventure.Client.Logic.Controller.MiningMap
{
    public class PreDigTestEventArgs : EventArgs 
    {
        public DigResult Result { get; internal set; }
        /// <summary>
        /// X and Y are bytes, so a tested cell's coordinates range from 0 to 255.
        /// </summary>
        public byte X { get; internal set; }
        public byte Y { get; internal set; }
        public int FightStrength { get; internal set; }
        public int CostFood { get; internal set; }
        public int CoolingTime { get; internal set; }
    }

    public class DigEventArgs : EventArgs
    {
        public DigResult Result { get; internal set; }
        public bool HasStatue { get; internal set; }
        public bool HasBoss { get; internal set; }
    }

    public class PickOreEventArgs : EventArgs
    {
        public int ResId { get; internal set; }
        public int ResCount { get; internal set; }
        public PickOreResult Result { get; internal set; }
    }

    public class UseDetonatorResultEventArgs : EventArgs
    {
        public UseDetonatorResult Result { get; internal set; }
        public int NeedDetonatorNum { get; internal set; }
    }

    public class UseMiningToolkitResultEventArgs : EventArgs
    {
        public UseMiningToolkitResult Result { get; internal set; }
        public int MiningPickNum { get; internal set; }
    }

    public class ResetMiningMapResultEventArgs : EventArgs
    {
        public ResetMiningMapResult Result { get; internal set; }
    }

    /// <summary>
    /// Unlike the others, Result here holds a BossNode object rather than a result enum.
    /// </summary>
    public class RefreshBossEventArgs : EventArgs
    {
        public BossNode Result { get; internal set; }
    }

    public class BuyDigToolsResultEventArgs : EventArgs
    {
        public BuyDigToolsResult Result { get; internal set; }
    }

    public class FightMonsterResultEventArgs : EventArgs
    {
        public FightMonsterResult Result { get; internal set; }
        public int LeftTime { get; internal set; }
    }

    public class BuyMiningPickTopResultEventArgs : EventArgs
    {
        public BuyMiningPickTopResult Result { get; internal set; }
        public int LevelMiningPickTop { get; internal set; }
        public int BuyMiningPickTop { get; internal set; }
    }

    public class BuyDigQueueResultEventArgs : EventArgs
    {
        public BuyDigQueueResult Result { get; set; }
        /// <summary>
        /// The queue ids come as an array, so a single result can report several queues.
        /// </summary>
        public int[] DigQueueIds { get; set; }
    }

    public class AddDiggingProxyResultEventArgs : EventArgs
    {
        public AddDiggingProxyResult Result { get; internal set; }
    }

    public class GetDiggingProxyResultEventArgs : EventArgs
    {
        public GetDiggingProxyResult Result { get; internal set; }
        public int ProjectId { get; internal set; }
    }

    /// <summary>
    /// Carries only the remaining time, with no result code.
    /// </summary>
    public class RequestCoolingTimeResultEventArgs : EventArgs
    {
        public int LeftTime { get; internal set; }
    }

    public class SyncMiningMapDigAgentResourceEventArgs : EventArgs
    {
        /// <summary>
        /// A list of resource ids shares a single Num value.
        /// </summary>
        public int[] ResIds { get; internal set; }
        public int Num { get; internal set; }
    }
}
