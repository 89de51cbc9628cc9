/*
 * Decodes login-related server packets and sends the matching client requests. The nested handler
 * registers one decoder per packet id. Each decoder reads fields in a fixed wire order and passes
 * the typed values to the controller's internal callbacks. Each outgoing request follows the same
 * order: get a writer for the packet id, write the fields in the order the server reads them, send
 * on the current NetState, then release the writer. The event-argument classes declared here carry
 * the decoded results out to subscribers.
 */
using System;
using DogSE.Client.Core;
using DogSE.Client.Core.Task;
using DogSE.Library.Log;
using DogSE.Client.Core.Net;
using Adventure.Client.Entity.Login;
using Adventure.Client.Logic.Entity.Template.Fight;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Notice;
using Adventure.Client.Entity.Common;

namespace Adventure.Client.Logic.Controller.Login
{
    public partial class LoginController : BaseLoginController
    {
        /// <summary>
        /// All the work happens in the constructor, which binds each packet id below to a method of
        /// this instance. LoginController does not keep the instance itself.
        /// </summary>
        private class ControllerPacketHandler
        {
            public PacketHandlersBase PacketHandlerManager { get; set; }
            /// <summary>
            /// Every decoded packet is forwarded here. It is typed as the base controller, so only
            /// its internal callbacks are used.
            /// </summary>
            private BaseLoginController module;
            public ControllerPacketHandler(NetController net, BaseLoginController logic)
            {
                PacketHandlerManager = net.PacketHandlers;
                module = logic;
                // Ids 1001 and 1015 are two different login replies: the first carries a
                // created-player flag, the second a list of characters.
                PacketHandlerManager.Register((ushort)1001, OnLoginServerResult);
                PacketHandlerManager.Register((ushort)1015, OnLoginServerResult2);
                PacketHandlerManager.Register((ushort)1006, OnSyncLoginDataFinish);
                PacketHandlerManager.Register((ushort)1003, OnCreatePlayerResult);
                PacketHandlerManager.Register((ushort)1004, OnKickOfServer);
                PacketHandlerManager.Register((ushort)1005, OnSyncOfflineReward);
                PacketHandlerManager.Register((ushort)1008, OnSyncPlayerBaseInfo);
                PacketHandlerManager.Register((ushort)1010, OnNameExistsResult);
                PacketHandlerManager.Register((ushort)1011, OnSyncServerNews);
                PacketHandlerManager.Register((ushort)1013, OnGetServerNewsResult);
            }

            void OnLoginServerResult(NetState netstate, PacketReader reader)
            {
                // The status byte must be read before the boolean, matching the order the server
                // writes them.
                var result = (LoginServerResult)reader.ReadByte();
                bool isCraetePlayer = reader.ReadBoolean();
                module.OnLoginServerResult(result, isCraetePlayer);
            }

            void OnLoginServerResult2(NetState netstate, PacketReader reader)
            {
                var result = (LoginServerResult)reader.ReadByte();

                // The list is count-prefixed. A count of 0 gives an empty array that is still
                // forwarded. A negative count makes the array allocation throw OverflowException,
                // so the callback is never reached.
                var cnt = reader.ReadInt32();
                var charators = new LoginCharacter[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    charators[i] = ControllerPacketHandler.LoginCharacterReadProxy.Read(reader);
                }
                module.OnLoginServerResult2(result, charators);
            }

            /// <summary>
            /// Packet 1006 has no body, so the reader is left untouched.
            /// </summary>
            void OnSyncLoginDataFinish(NetState netstate, PacketReader reader)
            {
                module.OnSyncLoginDataFinish();

            }
            void OnCreatePlayerResult(NetState netstate, PacketReader reader)
            {
                var result = (CraetePlayerResult)reader.ReadByte();
                module.OnCreatePlayerResult(result);

            }

            void OnKickOfServer(NetState netstate, PacketReader reader)
            {
                var offlineType = (OfflineType)reader.ReadByte();
                module.OnKickOfServer(offlineType);
            }

            void OnSyncOfflineReward(NetState netstate, PacketReader reader)
            {
                OfflineReward reward = ControllerPacketHandler.OfflineRewardReadProxy.Read(reader);
                module.OnSyncOfflineReward(reward);
            }

            /// <summary>
            /// The six fields are read in wire order. platformType arrives as a plain int and is
            /// cast to PlatformTypes only in the controller.
            /// </summary>
            void OnSyncPlayerBaseInfo(NetState netstate, PacketReader reader)
            {
                int id = reader.ReadInt32();
                int gameZoneId = reader.ReadInt32();
                bool isSupperMan = reader.ReadBoolean();
                int platformType = reader.ReadInt32();
                int vipLevel = reader.ReadInt32();
                int totalRechargeIngot = reader.ReadInt32();

                module.OnSyncPlayerBaseInfo(id, gameZoneId, isSupperMan, platformType, vipLevel, totalRechargeIngot);
            }


            /// <summary>
            /// The reply holds only a name. The controller pairs it with the name it last asked
            /// about.
            /// </summary>
            void OnNameExistsResult(NetState netstate, PacketReader reader)
            {
                var name = reader.ReadUTF8String();
                module.OnNameExistsResult(name);
            }

            void OnSyncServerNews(NetState netstate, PacketReader reader)
            {
                // The sync mode byte comes before the count-prefixed news array. The controller
                // uses the mode to decide whether to replace, append or update.
                var type = (SyncType)reader.ReadByte();
                var acount = reader.ReadInt32();
                var arr = new PlayerServerNews[acount];
                for (int i = 0; i < acount; i++)
                {
                    arr[i] = PlayerServerNewsReadProxy.Read(reader);
                }
                module.OnSyncServerNews(type, arr);
            }

            void OnGetServerNewsResult(NetState netstate, PacketReader reader)
            {
                // The body reply repeats the news id so the controller can find the matching entry
                // in its list.
                var logId = reader.ReadInt32();
                var text = reader.ReadUTF8String();
                var linktitle = reader.ReadUTF8String();
                var link = reader.ReadUTF8String();
                module.OnGetServerNewsResult(logId, text, linktitle, link);
            }

            /// <summary>
            /// Reads the fixed reward fields first, then a count-prefixed list of hero ids. An
            /// upcount of 0 leaves UpLevelHero as an empty array rather than null.
            /// </summary>
            class OfflineRewardReadProxy
            {
                public static OfflineReward Read(PacketReader reader)
                {
                    OfflineReward info = new OfflineReward();
                    info.OfflineTimeSec = reader.ReadInt32();
                    info.HasStrength = reader.ReadBoolean();//是否有体力
                    info.Money = reader.ReadInt32();
                    info.Exp = reader.ReadInt32();
                    info.OfflineHP = reader.ReadInt32();
                    info.OnlineHP = reader.ReadInt32();
                    var upcount = reader.ReadInt32();
                    var uphero = new int[upcount];
                    for (int i = 0; i < upcount; i++)
                    {
                        uphero[i] = reader.ReadInt32();
                    }
                    info.UpLevelHero = uphero;
                    return info;
                }
            }

            class LoginCharacterReadProxy
            {
                public static LoginCharacter Read(PacketReader reader)
                {
                    LoginCharacter charactor = new LoginCharacter();
                    charactor.GameZoneName = reader.ReadUTF8String();
                    charactor.ZoneId = reader.ReadInt32();
                    charactor.PlayerName = reader.ReadUTF8String();
                    charactor.IconId = reader.ReadInt32();
                    charactor.HP = reader.ReadInt32();
                    // The 64-bit value is used as DateTime ticks. A value outside the DateTime
                    // range throws ArgumentOutOfRangeException and aborts the whole character
                    // list.
                    charactor.LastLogin = new DateTime(reader.ReadLong64());
                    return charactor;
                }
            }
            /// <summary>
            /// Only id, title and read flag travel in the list. The body and link fields are filled
            /// later by the 1013 reply.
            /// </summary>
            class PlayerServerNewsReadProxy
            {
                public static PlayerServerNews Read(PacketReader reader)
                {
                    PlayerServerNews n = new PlayerServerNews();
                    n.Id = reader.ReadInt32();
                    n.Title = reader.ReadUTF8String();
                    n.IsRead = reader.ReadBoolean();
                    return n;
                }
            }
        }

        /// <summary>
        /// Result has an internal setter, so only this assembly fills it, while subscribers can
        /// only read it.
        /// </summary>
        public class CreatePlayerResultEventArgs : EventArgs
        {
            public CraetePlayerResult Result { get; internal set; }
        }

        public class LoginServerResultEventArgs : EventArgs
        {
            public LoginServerResult Result { get; set; }
            public bool IsCreatePlayered { get; set; }
        }

        /// <summary>
        /// Character holds the list as reordered by the controller, not in the order it was
        /// received.
        /// </summary>
        public class LoginServerResultEventArgs2 : EventArgs
        {
            public LoginServerResult Result { get; set; }
            public LoginCharacter[] Character { get; set; }
        }

        public class LogoffServerEventArgs : EventArgs
        {
            public OfflineType OfflineType { get; internal set; }
        }

        public class OfflineRewardEventArgs : EventArgs
        {
            public OfflineReward Reward { get; internal set; }
        }

        /// <summary>
        /// 登录服务器
        /// </summary>
        /// <param name="accountName"></param>
        /// <param name="password"></param>
        /// <param name="version"></param>
        public void LoginServer(string accountName, string password,Int32 sourceId, Int32 version)
        {
            // Account login goes out as packet 1000 with the fields account, password, source id
            // and version, in that order.
            var p = PacketWriter.AcquireContent((ushort)1000);
            p.WriteUTF8Null(accountName);
            p.WriteUTF8Null(password);
            p.Write(sourceId);
            p.Write(version);

            NetState.Send(p);
            PacketWriter.ReleaseContent(p);
        }

        /// <summary>
        /// Token login uses packet 1007. Version is written before the channel id, an order
        /// different from LoginServer's.
        /// </summary>
        public void LoginServerPlatform(string takon, Int32 version, string channelId, int gameZoneId)
        {
            var p = PacketWriter.AcquireContent((ushort)1007);
            p.WriteUTF8Null(takon);
            p.Write(version);
            p.WriteUTF8Null(channelId);
            p.Write(gameZoneId);

            NetState.Send(p);
            PacketWriter.ReleaseContent(p);
        }

        /// <summary>
        /// 创建角色
        /// </summary>
        /// <param name="playerName"></param>
        /// <param name="heroTemplaeId"></param>
        public void CreatePlayer(string playerName, int heroTemplaeId)
        {
            // Sends the chosen name and hero template id as packet 1002. The outcome comes back
            // through the 1003 handler.
            var p = PacketWriter.AcquireContent((ushort)1002);
            p.WriteUTF8Null(playerName);
            p.Write(heroTemplaeId);
            NetState.Send(p);
            PacketWriter.ReleaseContent(p);
        }

        public void NameExists(string name)
        {
            // Packet 1009. Calling this directly does not update the remembered name, so the reply
            // would be paired with whatever CheckRandomName stored last.
            var p = PacketWriter.AcquireContent((ushort)1009);
            p.WriteUTF8Null(name);
            NetState.Send(p);
            PacketWriter.ReleaseContent(p);
        }

        public void GetServerNews(int logId)
        {
            // Asks for one news body by id. The 1013 reply fills that entry in Model.ServerNews.
            var p = PacketWriter.AcquireContent((ushort)1012);
            p.Write(logId);
            NetState.Send(p);
            PacketWriter.ReleaseContent(p);
        }

        public void OpenNewsLink(int logId)
        {
            // Packet 1014 only notifies the server. No reply handler for it is registered here.
            var p = PacketWriter.AcquireContent((ushort)1014);
            p.Write(logId);
            NetState.Send(p);
            PacketWriter.ReleaseContent(p);
        }
    }
}
