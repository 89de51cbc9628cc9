// Stand-in for the game's server: an account's chamber of commerce orders.
using Adventure.Client.Entity.TradeTasks;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>The current orders, or null before the first ones are drawn.</summary>
        public TradeOrders TradeOrders { get; set; }
    }
}
