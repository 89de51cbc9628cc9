/*
 * Per-item state in a business activity: the item id, a reward-claimed flag and a numeric status.
 */
namespace Adventure.Client.Entity.GameActive
{
    public class PlayerBusinessActiveItemStatus
    {
        public int ItemId { get; set; }
        public bool IsReciveReawrd { get; set; }
        public int Status { get; set; }
    }
}
