/*
 * Holds invite and activation code settings. The two int getters and the two string array getters
 * each call into their KeyValueItem when read.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalGameActive
    {
        /// <summary>
        /// 间接邀请对方获得点赞血钻量
        /// </summary>
        public int IndirectInviteOutfirendAddIngot { get { return indirectInviteOutfirendAddIngot.GetInt(); } }

        /// <summary>
        /// 是否显示激活码礼包
        /// </summary>
        public int ShowActiveCode { get { return showActiveCodeItem.GetInt(); } }

        /// <summary>
        /// Each entry is a single string of two numbers joined by a colon, such as "2:200".
        /// Splitting it into numbers is left to whoever reads the array.
        /// </summary>
        public string[] InviteOutfirendAddIngot { get { return inviteOutfirendAddIngot.GetStringArray(); } }

        public string[] inviteOutfirendExtraAddIngot { get { return inviteOutfirendExtraAddIngotItem.GetStringArray(); } }

        private readonly KeyValueItem indirectInviteOutfirendAddIngot = new KeyValueItem("邀请.间接邀请奖励血钻", 500);

        /// <summary>
        /// This is an int, not a bool, built with 1 in code.
        /// </summary>
        private readonly KeyValueItem showActiveCodeItem = new KeyValueItem("激活码礼包.是否显示", 1);

        private readonly KeyValueItem inviteOutfirendAddIngot = new KeyValueItem("邀请.直接邀请奖励血钻", new string[] { "1:100", "2:200" });

        /// <summary>
        /// Built with the same two entries as the direct invite reward array, but under a separate
        /// key.
        /// </summary>
        private readonly KeyValueItem inviteOutfirendExtraAddIngotItem = new KeyValueItem("邀请.直接邀请额外奖励血钻", new string[] { "1:100", "2:200" });

    }
}
