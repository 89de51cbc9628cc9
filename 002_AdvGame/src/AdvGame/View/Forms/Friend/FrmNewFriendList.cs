using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.FScene;
using Adventure.Client;
using AdvGame.RichText;

namespace AdvGame.View.Forms.Friend
{
    /// <summary>
    /// 新的朋友列表
    /// </summary>
    class FrmNewFriendList : FrmBase
    {
        public override string[] UsingImageRoot
        {
            get { return new string[] { "ui/好友" }; }
        }

        /// <summary>
        /// Rows are drawn through one template item, ctrlItem, whose per-index copies hold position
        /// and state.
        /// </summary>
        CDataListView dataList;
        CButtonZoom btnAcceptAllButton;
        /// <summary>
        /// Static so that list items can fetch per-row copies; a new form instance replaces the
        /// previous one.
        /// </summary>
        internal static CButtonZoom btnAcceptButton;
        CButtonZoom btnRefuseAllButton;
        internal static CButtonZoom btnRefuseButton;
        CButtonZoom btnReturn;

        /// <summary>
        /// Static images shared with the list items' drawing code.
        /// </summary>
        internal static FImage imgYellowLight = FContent.LoadImage("ui/好友/YellowLight.png");
        FImage imgDisposeApplicationBar = FContent.LoadImage("ui/好友/DisposeApplicationBar.png");
        FImage imgDisposeApplicationText = FContent.LoadImage("ui/好友/DisposeApplicationText.png");
        FImage imgPanelBG = FContent.LoadImage("ui/好友/PanelBG.png");
        FImage imgPanelBrown = FContent.LoadImage("ui/好友/BrownPanel.png");
        internal static FImage imgFriendBar = FContent.LoadImage("ui/好友/FriendBar.png");
        FImage imgAcceptAllButton = FContent.LoadImage("ui/好友/AcceptAllButton.png");
        FImage imgAcceptButton = FContent.LoadImage("ui/好友/AcceptButton.png");
        FImage imgBackButton = FContent.LoadImage("ui/好友/BackButton.png");
        FImage imgRefuseAllButton = FContent.LoadImage("ui/好友/RefuseAllButton.png");
        FImage imgRefuseButton = FContent.LoadImage("ui/好友/RefuseButton.png");
        FImage imgPanelShadow = FContent.LoadImage("ui/好友/PanelShadow.png");
        FImage imgPanelGreen = FContent.LoadImage("ui/好友/PanelGreen.png");


        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        FrmNewFriendListItem ctrlItem;

        /// <summary>
        /// Sets up the buttons, the scrolling invitation list and the handler that reports accept
        /// results.
        /// </summary>
        public FrmNewFriendList(Game game)
            : base(game)
        {
            ctrlItem = new FrmNewFriendListItem(this);

            btnAcceptAllButton = new CButtonZoom(this, imgAcceptAllButton, null, 0, 466, (int)AdvGame.Game.LOGIC_HEIGHT - 238);
            btnAcceptAllButton.Click += (s, e) =>
                {
                    // Collects every pending sender id so that all invitations are accepted in a
                    // single request.
                    List<int> i = new List<int>();
                    foreach (var item in GameCenter.Controller.Model.Player.Friend.InviteMeList)
                    {
                        i.Add(item.Player.PlayerId);
                    }
                    GameCenter.Controller.Friend.AcceptFriendsInvit(i.ToArray());
                };


            btnRefuseAllButton = new CButtonZoom(this, imgRefuseAllButton, null, 0, 280, (int)AdvGame.Game.LOGIC_HEIGHT - 238);
            btnRefuseAllButton.Click += (s, e) =>
                {
                    // Refusing sends one request per invitation, unlike accept-all, which batches
                    // them.
                    foreach (var item in GameCenter.Controller.Model.Player.Friend.InviteMeList)
                    {
                        GameCenter.Controller.Friend.RefuseFriends(item.Player.PlayerId);
                    }
                };

            btnAcceptButton = new CButtonZoom(this, imgAcceptButton, null, 0, 0, 0);
            btnAcceptButton.Click += (s, e) =>
            {
                // Tag is the row index given to the per-row copy, so it indexes InviteMeList
                // directly.
                int tagIndex = (int)(s as CButtonZoom).Tag;
                var invit = GameCenter.Controller.Model.Player.Friend.InviteMeList[tagIndex];
                GameCenter.Controller.Friend.AcceptFriendsInvit(new int[] { invit.Player.PlayerId });

            };

            btnRefuseButton = new CButtonZoom(this, imgRefuseButton, null, 0, 0, 0);
            btnRefuseButton.Click += (s, e) =>
            {
                int tagIndex = (int)(s as CButtonZoom).Tag;
                var invit = GameCenter.Controller.Model.Player.Friend.InviteMeList[tagIndex];
                GameCenter.Controller.Friend.RefuseFriends(invit.Player.PlayerId);
            };


            btnReturn = new CButtonZoom(this, imgBackButton, null, 0, 82, (int)AdvGame.Game.LOGIC_HEIGHT - 255);
            btnReturn.Click += (s, e) =>
            {
                Close();
            };

            dataList = new CDataListView(this);
            dataList.X = 62;
            dataList.Y = 192;
            dataList.ColumnShowCount = 1;
            // The visible list height is the logical screen height minus 184 above and 312 plus 6
            // below.
            dataList.InputSize = new UnityEngine.Vector2(AdvGame.Game.LOGIC_WIDTH, AdvGame.Game.LOGIC_HEIGHT - 184 - 312 - 6);
            dataList.DrawSize = dataList.InputSize;
            dataList.DrawData = (g, px, py, i) =>
            {
                // Each row index maps to its cached item copy; ox and oy must be set before Draw
                // because the item places itself from them.
                FrmNewFriendListItem button = (ctrlItem.GetCopyButton(i)) as FrmNewFriendListItem;
                button.ox = px;
                button.oy = py;
                button.Draw(g);
            };
            dataList.UpdataData = (i, timer, px, py) =>
            {
                FrmNewFriendListItem button = (ctrlItem.GetCopyButton(i)) as FrmNewFriendListItem;
                button.ox = px;
                button.oy = py;
                button.Update(timer);
            };
            dataList.GetDataLength = () =>
            {
                return GameCenter.Controller.Model.Player.Friend.InviteMeList.Count;
            };
            // Adds 10 to the row height to match the 10-unit downward offset of the bar inside
            // each row.
            dataList.DataSize = new UnityEngine.Vector2(imgFriendBar.Width, imgFriendBar.Height + 10);

            Width = (int)AdvGame.Game.LOGIC_WIDTH;
            Height = (int)AdvGame.Game.LOGIC_HEIGHT;

            // Subscribes to a controller event from the constructor; each new instance adds its
            // own handler.
            GameCenter.Controller.Friend.AcceptFriendsInvitEvent += new EventHandler<Adventure.Client.Logic.Controller.Friend.AcceptFriendsInvitEventArgs>(Friend_AcceptFriendsInvitEvent);
        }

        /// <summary>
        /// Builds one floating message from the partial results of a batch accept: the success
        /// count, a missing-player notice and the number of players whose friend list is full.
        /// </summary>
        void Friend_AcceptFriendsInvitEvent(object sender, Adventure.Client.Logic.Controller.Friend.AcceptFriendsInvitEventArgs e)
        {
            string message = string.Empty;
            if (e.SuccessPlayerIds.Length != 0)
            {
                message += DogSE.Library.Util.Lang.TransFormat("成功添加 {0} 位好友。\r\n", e.SuccessPlayerIds.Length);
            }
            if (e.Result == Adventure.Client.Entity.Friends.AcceptFriendInvitResult.Fail)
            {
                message += Adventure.Client.Utils.UIUtils.GetEnumDescription(e.Result);
            }
            if (e.FullFriendPlayerCount > 0)
            {
                message += DogSE.Library.Util.Lang.TransFormat("{0} 位玩家的好友达到上限。", e.FullFriendPlayerCount);
            }
            // Shown for 3000 ms even when no part applies and the message is empty.
            FrmMessage.Float(message, 3000, width: 380);
        }

        /// <summary>
        /// Avatar sprites keyed by row index, shared by all list items and kept across form
        /// instances.
        /// </summary>
        internal static Dictionary<int, FSprite> sprites = new Dictionary<int, FSprite>();

        protected override void OnUpdate(int milliseconds)
        {
            btnReturn.Update(milliseconds);
            btnAcceptAllButton.Update(milliseconds);
            btnRefuseAllButton.Update(milliseconds);

            // The per-row accept and refuse copies are updated through the list view, not here.
            dataList.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            g.Draw(imgDisposeApplicationBar, X + 378f, Y + 93f);
            // Centres the title text in a 300 by 66 area whose top-left is at (378, 90).
            g.Draw(imgDisposeApplicationText, X + 378 + (300 - imgDisposeApplicationText.Width) / 2, Y + 90 + (66 - imgDisposeApplicationText.Height) / 2);
            g.ScaleYDraw(imgPanelBG, X + 24f, Y + 144f, 350, 300, (int)AdvGame.Game.LOGIC_HEIGHT - 144 - 180);
            g.ScaleYDraw(imgPanelBrown, X + 50f, Y + 181f, 50, 70, (int)AdvGame.Game.LOGIC_HEIGHT - 178 - 302);

            btnReturn.Draw(g);
            btnAcceptAllButton.Draw(g);
            btnRefuseAllButton.Draw(g);
            dataList.Draw(g);
        }
    }
}
