using Adventure.Client.Entity.BarrageChat;

namespace Adventure.Client.Logic.Controller
{
    /// <summary>
    /// Handlers for barrage chat.
    /// </summary>
    public abstract class BaseBarrageChatController
    {
        /// <summary>
        /// 同步玩家弹幕设置
        /// </summary>
        /// <param name="setting"></param>
        internal abstract void OnSyncPlayerBarrageSetting(PlayerBarrageSet setting);

        /// <summary>
        /// 弹幕消息
        /// </summary>
        /// <param name="message"></param>
        internal abstract void OnSyncBarrageMessage(Message[] message);
    }
}
