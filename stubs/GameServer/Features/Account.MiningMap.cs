// Stand-in for the game's server: an account's mining map.
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Mining;

namespace GameServer
{
    /// <summary>
    /// The mine of one player: tiles are drawn from the map layers with the map's seed; only the
    /// cells opened and the cells seen are kept.
    /// </summary>
    public class MiningState
    {
        public int Seed { get; set; }
        /// <summary>Cells dug open (tile 0), by x * 256 + y.</summary>
        public HashSet<int> Open { get; } = new HashSet<int>();
        public HashSet<int> Visible { get; } = new HashSet<int>();
        /// <summary>The cell being dug; NodeId -1 when none.</summary>
        public DiggingBlockNode Digging { get; set; } = new DiggingBlockNode { NodeId = -1 };
        public int ExpandSight { get; set; }
        public int PickLevel { get; set; }
        public int BuyPickTop { get; set; }
        public int PickNum { get; set; }
        /// <summary>Time up to which pick recovery has been counted.</summary>
        public DateTime PickRecovered { get; set; }
        public int MaxDepth { get; set; }
        public DateTime LastReset { get; set; }
        public int StatueLevel { get; set; }
        public int StatueCount { get; set; }
        public DateTime FightCoolingUntil { get; set; }
        public List<int> DigQueueIds { get; } = new List<int>();
        public BossNode Boss { get; set; } = new BossNode();
        public List<DiggingProxy> Proxies { get; } = new List<DiggingProxy>();
    }

    public partial class Account
    {
        public MiningState Mining { get; set; }
    }
}
