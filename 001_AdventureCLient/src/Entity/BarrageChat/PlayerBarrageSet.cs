/*
 * Per-player barrage chat settings: whether it is on, whether names show, the number of messages
 * on screen, the scroll speed and when the player last sent a message.
 */
using System;

namespace Adventure.Client.Entity.BarrageChat
{
    public class PlayerBarrageSet
    {
        public bool IsOpen { get; set; }
        /// <summary>
        /// 是否显示玩家名称
        /// </summary>
        public bool IsShowPlayerName { get; set; }
        /// <summary>
        /// 项目所有消息数
        /// </summary>
        public int ScreenMessage { get; set; }

        public int MoveSpeed { get; set; }

        public DateTime LastSendMessageTime { get; set; }
    }
}
