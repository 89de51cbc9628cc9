/*
 * Event arguments that TradeTroopController raises. Each Result is the decoded server result, and
 * the type fields name the troop it concerns. Most setters are internal, but
 * RefreshTroopEventArgs.Type and RefreshRandomTroops.TroopType are public.
 */
using Adventure.Client.Entity.TradeTroop;

namespace Adventure.Client.Logic.Controller.TradeTroop
{
    using System;

    using Adventure.Client.Entity;

    using DogSE.Client.Core.Net;
    using DogSE.Client.Core.Task;


    public class TradeEventArgs : EventArgs
    {
        /// <summary>
        /// 结果
        /// </summary>
        public TradeResultTypes Result { get; internal set; }

        /// <summary>
        /// The item id echoed by the server, filled in whether or not the trade succeeded.
        /// </summary>
        public int ChangeItemID { get; internal set; }

        public TroopType Type { get; internal set; }
    }

    public class RefreshTroopEventArgs : EventArgs
    {
        /// <summary>
        /// 结果
        /// </summary>
        public RefreshTradeTroopResultTypes Result { get; internal set; }
        public TroopType Type { get; set; }
    }

    public class UnlockTroopEventArgs : EventArgs
    {
        /// <summary>
        /// 结果
        /// </summary>
        public UnlockTroopResultTypes Result { get; internal set; }
    }

    /// <summary>
    /// Named the same as the controller event that carries it.
    /// </summary>
    public class RefreshRandomTroops :EventArgs
    {
        public TroopType TroopType { get; set; }
    }
}
