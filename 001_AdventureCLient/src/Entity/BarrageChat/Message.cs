/*
 * A single barrage chat message: the sender's id and name, the text in Context, a MessageColor for
 * display and the send time.
 */
using System;


namespace Adventure.Client.Entity.BarrageChat
{
    /// <summary>
    /// 聊天消息
    /// </summary>
    public class Message
    {
        public int Id { get; set; }

        public int PlayerId {get;set;}

        public string PlayerName { get; set; }

        public string Context { get; set; }

        public MessageColor Color { get; set; }

        /// <summary>
        /// 发时间
        /// </summary>
        public DateTime SendTime { get; set; }
    }
}
