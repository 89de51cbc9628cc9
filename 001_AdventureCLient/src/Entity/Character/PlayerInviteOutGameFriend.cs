namespace Adventure.Client.Entity.Character
{
    /// <summary>
    /// B counts are direct invite rewards, C counts are indirect ones, and ReceiveExtraNumB counts
    /// extra direct rewards.
    /// </summary>
    public class PlayerInviteOutGameFriend
    {
        /// <summary>
        /// 直接奖励，邀请的数量
        /// </summary>
        public int InviteNumB { get; set; }

        /// <summary>
        /// 间接奖励，邀请的数量
        /// </summary>
        public int InviteNumC
        {
            get;
            set;
        }

        /// <summary>
        /// 直接奖励，收到的数量
        /// </summary>
        public int ReceiveNumB { get; set; }

        /// <summary>
        /// 间接奖励，收到的数量
        /// </summary>
        public int ReceiveNumC { get; set; }
        /// <summary>
        /// 直接额外奖励，收到的数量
        /// </summary>
        public int ReceiveExtraNumB { get; set; }
    }
}
