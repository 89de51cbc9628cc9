/*
 * Runs the client login flow and keeps the model in step with login-related server messages. The
 * Login, Login2, Login3 and ReLogin methods store account credentials or a platform token. They
 * then either send the request on an existing connection, or subscribe Net_NetStateConnect and
 * connect; that handler replays the stored request once and unsubscribes itself. The server
 * callbacks update isLoginSuccess, offlineType and IsReLogining, write player and news data into
 * Model, and raise public events. On disconnect, LogoffServer is raised only after a successful
 * login and reports the last recorded offline reason.
 */
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Login;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Logic.Entity.Template.Fight;
using DogSE.Client.Core;
using DogSE.Library.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Notice;

namespace Adventure.Client.Logic.Controller.Login
{
    using Hero = Adventure.Client.Logic.Entity.Template.Fight.Hero;
    partial class LoginController
    {
        /// <summary>
        /// Set only by the two-argument constructor. Model, the Login methods,
        /// GetPlayerHeroTemplate excepted, and most callbacks dereference it.
        /// </summary>
        private GameController controller;
        private DogSE.Client.Core.NetController nc;

        /// <summary>
        /// Becomes true when a login reply reports a created player or character creation succeeds.
        /// It is cleared by LogOutServer and after LogoffServer is raised, and it gates that event.
        /// </summary>
        private bool isLoginSuccess;
        /// <summary>
        /// Stored credentials and token fields that Net_NetStateConnect replays after a connect or
        /// reconnect.
        /// </summary>
        private string m_takon;
        private string m_channelId;
        private string m_accountName;
        private string m_password;
        private Int32 m_souceId;
        private int m_gemeZoneId;

        /// <summary>
        /// The reason LogoffServer reports. It is set by a kick or by LogOutServer, and reset to
        /// None when the session becomes logged in.
        /// </summary>
        private OfflineType offlineType = OfflineType.None;
        /// <summary>
        /// None means account and password login. Login2 and Login3 switch it to platform token
        /// login, and nothing in this controller sets it back to None.
        /// </summary>
        private PlatformTypes platformTypes = PlatformTypes.None;
        public LoginController(NetController net)
        {
            nc = net;
            // The handler object is not stored. Its registrations are what route packets to this
            // controller.
            new ControllerPacketHandler(net,this);
        }

        public LoginController(GameController gc, NetController nc) : this(nc)
        {
            controller = gc;
            // Only this constructor subscribes to disconnects, so LogoffServer can fire only for
            // controllers built this way.
            nc.NetStateDisconnect += new EventHandler<NetStateDisconnectEventArgs>(OnNetStateDisconnect);
        }

        private Adventure.Client.Entity.EntityModel Model
        {
            get
            {
                return this.controller.Model;
            }
        }

        public void LogOutServer()
        {
            // The reason is set before the socket is closed, so a disconnect raised by the close
            // reports SwitchAccount.
            offlineType = OfflineType.SwitchAccount;
            NetState.NetSocket.CloseSocket();
            isLoginSuccess = false;
            IsReLogining = true;
            // A fresh NetState is created for the next login after the old socket is closed.
            nc.NewNetState();
        }

        private DogSE.Client.Core.Net.NetState NetState
        {
            get { return this.nc.NetState; }
        }


        /// <summary>
        /// Records the server-given reason, then closes the socket. OnNetStateDisconnect reports
        /// that reason if the session was logged in.
        /// </summary>
        internal override void OnKickOfServer(OfflineType type)
        {
            Logs.Info("kick player : {0}", type);
            offlineType = type;
            NetState.NetSocket.CloseSocket();
            
        }

        #region 断开服务器
        public event EventHandler<LogoffServerEventArgs> LogoffServer;
        void OnNetStateDisconnect(object sender, NetStateDisconnectEventArgs e)
        {
            // Clearing the flag after raising the event means later disconnects stay silent until
            // the next successful login.
            if (isLoginSuccess)
            {
                // Copying the event to a local prevents a race in which the last subscriber leaves
                // between the null check and the call.
                EventHandler<LogoffServerEventArgs> temp = LogoffServer;
                if (temp != null) temp(this, new LogoffServerEventArgs() { OfflineType = this.offlineType });
                isLoginSuccess = false;
            }
        }
        #endregion 断开服务器

        #region 登录请求回复
        internal override void OnLoginServerResult(LoginServerResult result, bool isCraetePlayer)
        {
            // IsReLogining is cleared only on Success. A failed reply leaves a relogin still
            // marked as in progress.
            if (result == LoginServerResult.Success)
                IsReLogining = false;
            controller.System.SyncTime();
            if (LoginServerRet != null)
            {
                LoginServerResultEventArgs args = new LoginServerResultEventArgs() { Result = result, IsCreatePlayered = isCraetePlayer };
                // A true flag means the account already has a player, so the session counts as
                // logged in and a later disconnect raises LogoffServer.
                if (isCraetePlayer)
                {
                    isLoginSuccess = true;
                    offlineType = OfflineType.None;
                }
                // The sender passed is the GameController, not this login controller.
                LoginServerRet(controller,args);
            }
        }

        internal override void OnLoginServerResult2(LoginServerResult result, Adventure.Client.Entity.Character.LoginCharacter[] players)
        {
            Logs.Info("OnLoginServerResult2 {0} length {1}",result,players.Length);
            if (result == LoginServerResult.Success)
                IsReLogining = false;
            controller.System.SyncTime();
            if (LoginServerRet2 != null)
            {
                // Characters are sorted newest LastLogin first. For example, entries with tick
                // values 5 and 9 arrive as 5,9 and are delivered as 9,5.
                LoginServerResultEventArgs2 args = new LoginServerResultEventArgs2() { Result = result, Character = players.OrderByDescending(o => o.LastLogin).ToArray() };
                LoginServerRet2(controller, args);
            }
        }
        #endregion 登录请求回复

        #region 完成游戏数据同新回复
        public event EventHandler<LoginServerResultEventArgs> LoginServerRet;

        public event EventHandler<LoginServerResultEventArgs2> LoginServerRet2;

        /// <summary>
        /// Signals that the server finished its initial data sync. There is no payload.
        /// </summary>
        internal override void OnSyncLoginDataFinish()
        {
            if (SyncLoginDataFinish != null)
                SyncLoginDataFinish(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> SyncLoginDataFinish;
        #endregion

        #region 创建角色回复
        internal override void OnCreatePlayerResult(CraetePlayerResult result)
        {
            // Time is synced whatever the result. Only Success marks the session logged in.
            controller.System.SyncTime();
            if (result == CraetePlayerResult.Success)
            {
                isLoginSuccess = true;
                offlineType = OfflineType.None;
            }
            if (CreatePlayerRet != null)
            {
                CreatePlayerRet(this, new CreatePlayerResultEventArgs() { Result = result});
            }
        }

        public event EventHandler<CreatePlayerResultEventArgs> CreatePlayerRet;
        #endregion 创建角色回复

        #region 离线奖励
        internal override void OnSyncOfflineReward(OfflineReward reward)
        {
            if (SyncOfflineReward != null)
                SyncOfflineReward(this, new OfflineRewardEventArgs() { Reward = reward });
        }

        public event EventHandler<OfflineRewardEventArgs> SyncOfflineReward;
        #endregion

        #region 属性
        /// <summary>
        /// 创建角色界面获取英雄的模板
        /// </summary>
        /// <returns></returns>
        public Hero[] GetPlayerHeroTemplate()
        {
            // Template ids with no hero template are skipped. For example, ids 1,2,3 where 2 has
            // no template return the heroes for 1 and 3.
            List<Hero> list = new List<Hero>();
            foreach (var i in GlobalTemplate.Player.PlayerHero)
            {
                Hero h = Templates.GetHeroTemplate(i);
                if (h != null)
                    list.Add(h);
            }
            return list.ToArray();
        }
        #endregion 属性

        #region 帐号登录和重连
        public void Login(string accountName, string password,int sourceId)
        {
            // This overload sends on the current connection without checking that one exists.
            m_accountName = accountName;
            m_password = password;
            m_souceId = sourceId;

            LoginServer(m_accountName, m_password, m_souceId, GameController.Version.Build);
        }

        public void Login(string host, int port, string accountName, string password, int sourceId)
        {
            m_accountName = accountName;
            m_password = password;
            m_souceId = sourceId;
            // An open connection is reused only when it points at the same host and port.
            // Otherwise the request waits for the connect event.
            if (this.controller.Net.Connected && this.controller.Net.Host == host && this.controller.Net.Port == port)
            {
                LoginServer(m_accountName, m_password, m_souceId, GameController.Version.Build);
            }
            else
            {
                // Removing the handler before adding it keeps at most one subscription, even when
                // Login is called repeatedly.
                controller.Net.NetStateConnect -= new EventHandler<NetStateConnectEventArgs>(Net_NetStateConnect);
                controller.Net.NetStateConnect += new EventHandler<NetStateConnectEventArgs>(Net_NetStateConnect);
                controller.Net.ConnectServer(host, port);
            }
        }

        public void Login2(string host, int port, string takon, int gameZoneId, string channelId)
        {
            m_takon = takon;
            m_channelId = channelId;
            m_gemeZoneId = gameZoneId;
            // Switches to token mode, so this and all later reconnects send LoginServerPlatform.
            platformTypes = PlatformTypes.Dalvatra;
            Logs.Info("connect  {0}:{1}", host, port);
            if (this.controller.Net.Connected && this.controller.Net.Host == host && this.controller.Net.Port == port)
            {
                LoginServerPlatform(takon,GameController.Version.Build,channelId, m_gemeZoneId);
            }
            else
            {
                controller.Net.NetStateConnect -= new EventHandler<NetStateConnectEventArgs>(Net_NetStateConnect);
                controller.Net.NetStateConnect += new EventHandler<NetStateConnectEventArgs>(Net_NetStateConnect);
                controller.Net.ConnectServer(host, port);
            }
        }

        /// <summary>
        /// Reuses the token and channel stored by an earlier Login2 and changes only the zone. If
        /// not connected, it reconnects to the previous server instead of taking a host.
        /// </summary>
        public void Login3(int gameZoneId)
        {
            m_gemeZoneId = gameZoneId;
            platformTypes = PlatformTypes.Dalvatra;
            if (this.controller.Net.Connected)
            {
                LoginServerPlatform(m_takon,GameController.Version.Build, m_channelId, m_gemeZoneId);
            }
            else
            {
                controller.Net.NetStateConnect -= new EventHandler<NetStateConnectEventArgs>(Net_NetStateConnect);
                controller.Net.NetStateConnect += new EventHandler<NetStateConnectEventArgs>(Net_NetStateConnect);
                controller.Net.ReConnectServer();
            }
        }

        /// <summary>
        /// Set by LogOutServer and ReLogin, and cleared only by a Success login reply.
        /// </summary>
        public bool IsReLogining { get; set; }

        public  bool IsLoginSuccess
        {
            get { return isLoginSuccess; }
        }
        #endregion 连接
        
        #region 重连
        public void ReLogin()
        {
            // The stored credentials or token are replayed by Net_NetStateConnect once the
            // reconnect completes.
            IsReLogining = true;
            controller.Net.NetStateConnect -= new EventHandler<NetStateConnectEventArgs>(Net_NetStateConnect);
            controller.Net.NetStateConnect += new EventHandler<NetStateConnectEventArgs>(Net_NetStateConnect);
            controller.Net.ReConnectServer();
        }

        void Net_NetStateConnect(object sender, NetStateConnectEventArgs e)
        {
            // The status is logged at error level even when the connect succeeded.
            Logs.Error("connect status:{0}",e.IsConnected);
            if (e.IsConnected)
            {
                if (platformTypes == PlatformTypes.None)
                    LoginServer(m_accountName, m_password,m_souceId, GameController.Version.Build);
                else
                    LoginServerPlatform(m_takon,GameController.Version.Build,m_channelId, m_gemeZoneId);
            }
            // The handler unsubscribes after any connect outcome, including failure, so each Login
            // or ReLogin call handles exactly one connect event.
            controller.Net.NetStateConnect -= new EventHandler<NetStateConnectEventArgs>(Net_NetStateConnect);
        }
        #endregion 重连

        #region 自己的信息
        internal override void OnSyncPlayerBaseInfo(int playerId, int gameZoneId, bool isSupperMan, int platformType, int vipLevel, int totalRechargeIngot)
        {
            // Copies the server's base info into Model.Player. The vip template is looked up from
            // the received level.
            Model.Player.Id = playerId;
            Model.Player.GameZoneId = gameZoneId;
            Model.Player.IsSuperMan = isSupperMan;
            Model.Player.PlatformType = (PlatformTypes)platformType;
            Model.Player.RechargeRecords.TotalRecharge = totalRechargeIngot;
            
            // The cached player name is cleared when base info arrives.
            Model.PlayerName = null;
            Model.Player.VipLevel = vipLevel;
            Model.Player.VipLevelTemplate = Templates.GetVipLevelTemplate(vipLevel);
        }
        #endregion 自己的信息

        #region 重名验证
        internal override void OnNameExistsResult(string name)
        {
            // The reply is paired with the last name passed to CheckRandomName. If two checks
            // overlap, both replies report the later name as SourceName.
            if (CheckNameResult != null)
                CheckNameResult(this, new CheckNameResultEventArgs() { SourceName = _checkName, NotRepeatName = name });

        }
        string _checkName;

        public void CheckRandomName(string randomName)
        {
            _checkName = randomName;
            NameExists(randomName);
        }

        public event EventHandler<CheckNameResultEventArgs> CheckNameResult;
        #endregion 重名验证

        #region 服务器公告列表
        internal override void OnSyncServerNews(SyncType type, PlayerServerNews[] notices)
        {
            // First replaces the whole list and Add appends to it. Update changes only the titles
            // of entries already present and ignores unknown ids. The event then carries the
            // received array, not the resulting list.
            if (type == SyncType.First)
            {
                Model.ServerNews.Clear();
                Model.ServerNews.AddRange(notices);
            }
            if (type == SyncType.Add)
                Model.ServerNews.AddRange(notices);
            if (type == SyncType.Update)
                foreach (var item in notices)
                {
                    // Lookup is a linear search. With duplicate ids, only the first match is
                    // updated.
                    var o = Model.ServerNews.FirstOrDefault(k=>k.Id==item.Id);
                    if (o != null)
                        o.Title = item.Title;
                }
            if (SyncServerNotice != null)
                SyncServerNotice(this, new SyncServerNoticeEventArgs() { Type = type, Notices = notices });
        }

        public event EventHandler<SyncServerNoticeEventArgs> SyncServerNotice;
        #endregion 服务器公告列表

        internal override void OnGetServerNewsResult(int logId, string context, string linktitle, string link)
        {
            // A body for an id not in the list is dropped, and no event is raised.
            var o = Model.ServerNews.FirstOrDefault(k => k.Id == logId);
            if (o == null)
                return;
            o.Context = context;
            o.LinkTitle = linktitle;
            o.Link = link;
            // Receiving the body marks the entry as read locally.
            o.IsRead = true;
            if(GetServerNoticeResultRet!=null)
            GetServerNoticeResultRet(this, new GetServerNoticeResultEventArgs() { Notice = o });
        }

        public event EventHandler<GetServerNoticeResultEventArgs> GetServerNoticeResultRet;
    }
}
