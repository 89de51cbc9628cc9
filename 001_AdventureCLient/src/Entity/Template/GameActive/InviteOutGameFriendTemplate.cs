using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template.GameActive
{
    /// <summary>
    /// 游戏内部活动-邀请游戏外好友（聚合数据）
    /// </summary>
    public class InviteOutGameFriendTemplate
    {
        /// <summary>
        /// 达到要求的游戏外好友验证数量
        /// </summary>
        public int PlayerNum { get; set; }
        /// <summary>
        /// 给此玩家增加的宝石
        /// </summary>
        public int AddIngot { get; set; }
        /// <summary>
        /// 给验证你的玩家增加的额外宝石
        /// </summary>
        public int AddExtraIngot { get; set; }
    }
}
