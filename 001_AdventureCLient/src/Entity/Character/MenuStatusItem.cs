/*
 * Pairs a menu id with its MenuStatus of closed, new or open.
 */
namespace Adventure.Client.Entity.Character
{
    /// <summary>
    /// 菜单状态
    /// </summary>
    public class MenuStatusItem
    {
        public int MenuId { get; set; }

        public MenuStatus Status { get; set; }
    }

}
