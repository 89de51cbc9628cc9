/*
 * Event argument and data types for hero actions: hiring, dismissing, work, rest, hero sync,
 * awakening, weapon upgrade and advance, and HP gains. Most setters are internal.
 * AwakeEventArgs.HeroId and AwakeEventArgs.AddHP have public setters, and so do both members of
 * EmployResouceRequest.
 */
using System;
using System.Collections.Generic;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using Adventure.Client.Entity.Hero;

namespace Adventure.Client.Logic.Controller.Hero
{
    public class EmployResultEventArgs :EventArgs
    {
        public EmployResult Result { get; internal set; }
        /// <summary>
        /// Holds the full hero objects produced by hiring, not just their ids.
        /// </summary>
        public Client.Entity.Hero.Hero[] NewHeros { get; internal set; }
    }
    public class UnEmployResultEventArgs : EventArgs
    {
        public UnEmployResult Result { get; internal set; }
        /// <summary>
        /// A list of ids, so one result can cover several heroes; most other types here carry a
        /// single int.
        /// </summary>
        public List<int> HeroId { get; internal set; }
    }
    public class WorkResultEventArgs : EventArgs
    {
        public WorkResult Result { get; internal set; }
        public int HeroId { get; internal set; }
    }
    public class RestResultEventArgs:EventArgs
    {
        public RestResult Result { get; internal set; }
        public int HeroId { get; internal set; }
    }
    public class SyncHeroEventArgs : EventArgs
    {
        public SyncHeroType SyncType { get; internal set; }
        public Client.Entity.Hero.Hero[] Heros { get; internal set; }
    }
    public class AwakeEventArgs : EventArgs
    {
        public AwakeResult Result { get; internal set; }
        public int HeroId { get; set; }
        public int AddHP { get; set; }
    }
    public class SyncEmployRequestEventArgs :EventArgs
    {
        /// <summary>
        /// One entry per hire type, pairing each EmployType with its cost.
        /// </summary>
        public EmployResouceRequest[] ResouceRequest { get; internal set; }
        public int LeftSecond { get; internal set; }

        public int NextFreeIngotEmployleftSec { get; internal set; }
    }
    /// <summary>
    /// A plain data holder rather than an EventArgs; with public setters, any code can build these
    /// entries.
    /// </summary>
    public class EmployResouceRequest
    {
        public EmployType Type { get; set; }
        public int Cost { get; set; }
    }
    public class UpgradeWeaponResultEventArgs : EventArgs
    {
        public UpgradeWeaponResult Result { get; internal set; }
        public int HeroId { get; internal set; }
        public int AddHP { get; internal set; }
    }
    public class AdvanceWeaponResultEventArgs : EventArgs
    {
        public AdvanceWeaponResult Result { get; internal set; }
        public int HeroId { get; internal set; }
    }
    public class HeroAddHpEventArgs : EventArgs
    {
        public AddHpType Type { get; internal set; }
        /// <summary>
        /// Carries the whole hero object rather than the id that the weapon and awake types use.
        /// </summary>
        public Client.Entity.Hero.Hero Hero { get; internal set; }
        public int AddHP { get; internal set; }
    }
}
