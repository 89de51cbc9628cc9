// Stand-in for the game's server: an account's arena round and artifacts.
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Arean;
using Adventure.Client.Entity.Hero;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>Opponents of the current arena round (a round lasts until NextArenaRefresh).</summary>
        public List<FightTarget> ArenaTargets { get; } = new List<FightTarget>();
        public int ArenaChallengeCount { get; set; }
        public DateTime NextArenaRefresh { get; set; }
        /// <summary>One status per win milestone of GlobalArena.TotalWinCount.</summary>
        public ArenaRewardStatus[] ArenaRewards { get; set; } = new ArenaRewardStatus[0];

        public List<ArtifactStatus> Artifacts { get; } = new List<ArtifactStatus>();
        public List<ArtifactSealStatus> ArtifactSeals { get; } = new List<ArtifactSealStatus>();
    }
}
