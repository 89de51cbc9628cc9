// Stand-in for the game's server: barrage chat (28xx), messages sent to every player who shows them.
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.BarrageChat;
using Adventure.Client.Entity.Template.Global;

namespace GameServer
{
    public partial class Account
    {
        public PlayerBarrageSet Barrage { get; set; }
    }

    /// <summary>
    /// A message needs a VIP level or a team HP (GlobalData 聊天.*), a colour the VIP level allows,
    /// at most 40 characters and 3 seconds since the sender's last one; it goes to every online
    /// player with the barrage open, and the latest ones to players logging in.
    /// </summary>
    class BarrageChatFeature : IFeature
    {
        readonly List<Message> recent = new List<Message>();
        int lastId;

        static PlayerBarrageSet Setting(Account a)
        {
            return a.Barrage ?? (a.Barrage = new PlayerBarrageSet
            {
                IsOpen = true,
                IsShowPlayerName = true,
                ScreenMessage = GlobalTemplate.Game.ChatAdvShowCount,
                MoveSpeed = GlobalTemplate.Game.ChatMoveSpeed,
            });
        }

        static void SendSetting(Account a)
        {
            var b = Setting(a);
            a.Send(2802, w =>
            {
                w.Write(b.IsOpen);
                w.Write(b.IsShowPlayerName);
                w.Write(b.ScreenMessage);
                w.Write(b.MoveSpeed);
                w.Write(b.LastSendMessageTime.Ticks);
            });
        }

        static void SendMessages(Account a, IList<Message> messages)
        {
            a.Send(2803, w =>
            {
                w.Write(messages.Count);
                foreach (var m in messages)
                {
                    w.Write(m.Id);
                    w.Write(m.PlayerId);
                    w.WriteUTF8Null(m.PlayerName);
                    w.WriteUTF8Null(m.Context);
                    w.Write((byte)m.Color);
                    w.Write(m.SendTime.Ticks);
                }
            });
        }

        public void Register(Server server)
        {
            server.Register(2800, (s, a, r) =>
            {
                var text = r.ReadUTF8String();
                var color = (MessageColor)r.ReadByte();
                var b = Setting(a);
                var colors = GlobalTemplate.Game.ChatVipColor;
                if (string.IsNullOrWhiteSpace(text) || text.Length > 40
                    || a.VipLevel < GlobalTemplate.Game.CanChatVipLevel && Heroes.TeamHp(a) < GlobalTemplate.Game.CanChatHp
                    || (int)color >= colors.Length || a.VipLevel < colors[(int)color]
                    || (DateTime.Now - b.LastSendMessageTime).TotalMilliseconds < 3000)
                    return;
                b.LastSendMessageTime = DateTime.Now;
                var m = new Message { Id = ++lastId, PlayerId = a.PlayerId, PlayerName = a.PlayerName, Context = text, Color = color, SendTime = DateTime.Now };
                recent.Add(m);
                if (recent.Count > GlobalTemplate.Game.ChatAdvShowCount)
                    recent.RemoveAt(0);
                foreach (var o in server.Online.Select(o => o.Account).Where(o => Setting(o).IsOpen))
                    SendMessages(o, new[] { m });
            });
            server.Register(2801, (s, a, r) =>
            {
                var b = Setting(a);
                b.IsOpen = r.ReadBoolean();
                b.IsShowPlayerName = r.ReadBoolean();
                b.ScreenMessage = r.ReadInt32();
                b.MoveSpeed = r.ReadInt32();
                r.ReadLong64();
                SendSetting(a);
            });
            server.LoginPushes.Add(s =>
            {
                SendSetting(s.Account);
                if (Setting(s.Account).IsOpen)
                    SendMessages(s.Account, recent);
            });
        }
    }
}
