/*
 * Collects chat, recharge, push and rename settings. Each property calls its KeyValueItem as
 * GetInt, GetIntArray or GetString on every read. Some properties hold numbers and others hold
 * text. CurrencyIsOpen and PushIsView come back as strings, not bools, and both are built with the
 * text "true". The chat settings include a VIP color array, barrage limits, speed and timing, and
 * the minimum VIP level and power needed to chat.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalGame
    {
        /// <summary>
        /// vip颜色
        /// </summary>
        public int[] ChatVipColor { get { return ChatVipColorItem.GetIntArray(); } }

        /// <summary>
        /// 滚屏弹幕数量上限
        /// </summary>
        public int ChatAdvShowCount { get { return barrageChatAdvShowCountItem.GetInt(); } }

        /// <summary>
        /// 聊天弹幕移动速度
        /// </summary>
        public int ChatMoveSpeed { get { return chatMoveSpeedItem.GetInt(); } }

        /// <summary>
        /// 弹幕随机时间下限
        /// </summary>
        public int ChatRandomTimeMin { get { return chatRandomTimeMinItem.GetInt(); } }

        /// <summary>
        /// 弹幕随机时间上限
        /// </summary>
        public int ChatRandomTimeMax { get { return chatRandomTimeMaxItem.GetInt(); } }
        /// <summary>
        /// 能够聊天的vip水平。
        /// </summary>
        public int CanChatVipLevel { get { return canChatVipLevelItem.GetInt(); } }

        /// <summary>
        /// 能够聊天的最低战力
        /// </summary>
        public int CanChatHp { get { return canChatHpItem.GetInt(); } }

        /// <summary>
        /// 充值页面中的货币类型
        /// </summary>
        public string CurrencyType { get { return currencyTypeItem.GetString(); } }

        /// <summary>
        /// 现在是否开放充值
        /// </summary>
        public string CurrencyIsOpen { get { return currencyIsOpenItem.GetString(); } }

        /// <summary>
        /// 消息推送
        /// </summary>
        public string Notifications { get { return notificationsConf.GetString(); } }

        /// <summary>
        /// 是否显示
        /// </summary>
        public string PushIsView { get { return PushIsViewItem.GetString(); } }

        /// <summary>
        /// 玩家改名需要血钻数量
        /// </summary>
        public int ReNameNeedIngot { get { return reNameNeedIngot.GetInt(); } }

        // 聊天
        // vip聊天颜色
        private readonly KeyValueItem ChatVipColorItem = new KeyValueItem("聊天.颜色对应vip等级", new int[] { 0, 1, 2, 3, 4, 5 });

        /// <summary>
        /// The in-code upper limit is 5 barrage messages.
        /// </summary>
        private readonly KeyValueItem barrageChatAdvShowCountItem = new KeyValueItem("聊天.弹幕数量上限", 5);

        /// <summary>
        /// Built with 10 in code and returned as an int with no unit conversion here.
        /// </summary>
        private readonly KeyValueItem chatMoveSpeedItem = new KeyValueItem("聊天.弹幕移动速度", 10);

        /// <summary>
        /// The lower and upper bounds of the random barrage delay come from two separate keys, 0
        /// and 1500 in code. Keeping the lower one at or below the upper one depends on the key
        /// values.
        /// </summary>
        private readonly KeyValueItem chatRandomTimeMinItem = new KeyValueItem("聊天.弹幕随机时间下限", 0);

        private readonly KeyValueItem chatRandomTimeMaxItem = new KeyValueItem("聊天.弹幕随机时间上限", 1500);

        /// <summary>
        /// Both chat gates come from separate keys: VIP level 2 and power 3000 in code.
        /// </summary>
        private readonly KeyValueItem canChatVipLevelItem = new KeyValueItem("聊天.最小vip等级", 2);

        private readonly KeyValueItem canChatHpItem = new KeyValueItem("聊天.最小战力", 3000);

        //充值页面的钱的标识
        private readonly KeyValueItem currencyTypeItem = new KeyValueItem("充值.货币标示", "￥");

        /// <summary>
        /// Kept as a string, so the property hands back the text as stored rather than a parsed
        /// flag.
        /// </summary>
        private readonly KeyValueItem currencyIsOpenItem = new KeyValueItem("充值.是否开放", "true");

        private readonly KeyValueItem notificationsConf = new KeyValueItem("推送.消息推送", "");

        /// <summary>
        /// Like currencyIsOpenItem, this is read with GetString and returned as text.
        /// </summary>
        private readonly KeyValueItem PushIsViewItem = new KeyValueItem("推送.配置可见", "true");

        /// <summary>
        /// Read with GetInt. It happens to share 3000 with canChatHpItem but sits under its own
        /// key.
        /// </summary>
        private readonly KeyValueItem reNameNeedIngot = new KeyValueItem("系统.改名价格", 3000);
    }
}
