/*
 * Builds the full-screen friends form, which switches between list modes through viewMode and
 * sends every row of one CDataListView to the renderer for the current mode. The constructor
 * creates the controls, wires their clicks to GameCenter.Controller.Friend requests, and
 * subscribes to that controller's result events. Those events refill queryPlayers, show float
 * messages or start the gift animation. Each frame, OnUpdate and OnDraw handle only the controls
 * that belong to the current mode. List rows use per-index copies of template buttons and avatar
 * sprites cached by row index in the static sprites dictionary, so anything that changes what a
 * row shows must clear that cache.
 */
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using DogSE.Library.Time;
using DogSE.Library.Util;
using UnityEngine;
using System.Linq;
using Adventure.Client;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Friends;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Logic.Controller.Achievement;
using Adventure.Client.Logic.Controller.Friend;
using Adventure.Client.Utils;
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.RichText;
using AdvGame.View.Components;
using AdvGame.View.Forms.Arena;
using AdvGame.View.Forms.Quest;
using System;
using System.Collections.Generic;
using AdvGame.FScene.Content;
using AdvGame.FScene.TweenLite;
using AdvGame;
namespace AdvGame.View.Forms.Friend
{
    /// <summary>
    /// 好友窗口
    /// </summary>
    partial class FrmFriends : FrmBase
    {
        #region 定义组件
        /// <summary>
        /// Set when another player invites us while the new-friend list is hidden, and cleared when
        /// that list is opened from btnDisposeApplicationButton. OnDraw shows imgHint beside that
        /// button, and only in GameNew mode.
        /// </summary>
        bool showHint = false;
        CButtonZoom btnAcceptAllButton;
        /// <summary>
        /// Template buttons: rows use copies from GetCopyButton(index), and the click handlers read
        /// Tag as the row index. Being static and internal, this field and the two gift buttons
        /// below are shared process-wide and reassigned by each construction of this form.
        /// </summary>
        internal static CButtonZoom btnAcceptButton;
        CButtonZoom btnApplicationButton;
        CButtonZoom btnDeletButton;
        CButtonZoom btnDeletFriendButton;
        CButtonZoom btnDisposeApplicationButton;
        CButtonZoom btnFriendApplicationButton;
        CButtonZoom btnGetIcon;
        internal static CButtonZoom btnGivePresentNormal;
        internal static CButtonZoom btnReceivePresentNormal;
        CButtonZoom btnRefreshButton;
        CButtonZoom btnRefuseAllButton;
        CButtonZoom btnRefuseButton;
        CButtonZoom btnSearchButton;
        CButtonZoom btnWechatInvitation;
        CButtonZoom btnGetAllGits;
        CButtonZoom btnSetAllGits;
        CButtonZoom btnReturn;
        CButtonZoom btnManager;
        CTab tabTop;
        CDataListView dataList;
        CInputBox inputName;
        /// <summary>
        /// Selects the row source, the row renderer and the bottom controls; the tab callbacks set
        /// it.
        /// </summary>
        FrmFriendViewMode viewMode;
        RichTextBlock2 txtFriendNumber;
        RichTextBlock2 txtGiveGifNumber;
        RichTextBlock2 txtGetGifNumber;
        RichTextBlock2 txtBottomInfo;
        /// <summary>
        /// One rich text block per FriendInviteRewards template, indexed like the PlatformNew rows.
        /// </summary>
        RichTextBlock2[] platformRichtext;
        /// <summary>
        /// Static result of the last search or random-player request. It stays null until one
        /// arrives, and until then the GameNew list has no rows.
        /// </summary>
        internal static SimplePlayerInfo[] queryPlayers;
        FrmItemGameFriend ctrlGameFriend;
        FrmItemGameNew ctrlGameNew;
        CButtonViewArtifact btnEffect;
        /// <summary>
        /// 窗口类型
        /// </summary>
        public override FrmType Type
        {
            get { return FrmType.FillScreen; }
        }

        /// <summary>
        /// 使用的图片目录
        /// </summary>
        public override string[] UsingImageRoot
        {
            // The same folder all the form's images below are loaded from.
            get { return new[] { "ui/好友" }; }
        }
        #endregion

        #region 资源
        FImage img2010 = FContent.LoadImage(@"ui/好友/2010.png");
        FImage imgAcceptAllButton = FContent.LoadImage(@"ui/好友/AcceptAllButton.png");
        FImage imgAcceptButton = FContent.LoadImage(@"ui/好友/AcceptButton.png");
        FImage imgApplicationButton = FContent.LoadImage(@"ui/好友/ApplicationButton.png");
        FImage imgApplicationButtonGrey = FContent.LoadImage(@"ui/好友/ApplicationButtonGrey.png");
        FImage imgBackButton = FContent.LoadImage(@"ui/好友/BackButton.png");
        FImage imgbanner = FContent.LoadImage(@"ui/好友/banner.png");
        FImage imgBattleSimulatorButton = FContent.LoadImage(@"ui/好友/BattleSimulatorButton.png");
        FImage imgBlueLight = FContent.LoadImage(@"ui/好友/BlueLight.png");
        FImage imgDeletButton = FContent.LoadImage(@"ui/好友/DeletButton.png");
        FImage imgDeletFriendButton = FContent.LoadImage(@"ui/好友/DeletFriendButton.png");
        FImage imgDisposeApplicationBar = FContent.LoadImage(@"ui/好友/DisposeApplicationBar.png");
        FImage imgDisposeApplicationButton = FContent.LoadImage(@"ui/好友/DisposeApplicationButton.png");
        FImage imgDisposeApplicationText = FContent.LoadImage(@"ui/好友/DisposeApplicationText.png");
        FImage imgFriendApplicationButton = FContent.LoadImage(@"ui/好友/FriendApplicationButton.png");
        FImage imgFriendBar = FContent.LoadImage(@"ui/好友/FriendBar.png");
        FImage imgGetIcon = FContent.LoadImage(@"ui/好友/GetIcon.png");
        FImage imgGettedIcon = FContent.LoadImage(@"ui/好友/GettedIcon.png");
        FImage imgGivePresentAlready = FContent.LoadImage(@"ui/好友/GivePresentAlready.png");
        FImage imgGivePresentNormal = FContent.LoadImage(@"ui/好友/GivePresentNormal.png");
        FImage imgGreenLight = FContent.LoadImage(@"ui/好友/GreenLight.png");
        FImage imgNormalBar = FContent.LoadImage(@"ui/好友/NormalBar.png");
        FImage imgPanel2 = FContent.LoadImage(@"ui/好友/Panel2.png");
        FImage imgPanelBG = FContent.LoadImage(@"ui/好友/PanelBG.png");
        FImage imgPanelGreen = FContent.LoadImage(@"ui/好友/PanelGreen.png");
        FImage imgReceivePresentAlready = FContent.LoadImage(@"ui/好友/ReceivePresentAlready.png");
        FImage imgReceivePresentNormal = FContent.LoadImage(@"ui/好友/ReceivePresentNormal.png");
        FImage imgRefreshButton = FContent.LoadImage(@"ui/好友/RefreshButton.png");
        FImage imgRefuseAllButton = FContent.LoadImage(@"ui/好友/RefuseAllButton.png");
        FImage imgRefuseButton = FContent.LoadImage(@"ui/好友/RefuseButton.png");
        FImage imgSearchBar = FContent.LoadImage(@"ui/好友/SearchBar.png");
        FImage imgSearchButton = FContent.LoadImage(@"ui/好友/SearchButton.png");
        FImage imgshadow = FContent.LoadImage(@"ui/好友/shadow.png");
        FImage imgtext_1 = FContent.LoadImage(@"ui/好友/text_1.png");
        FImage imgtext_2 = FContent.LoadImage(@"ui/好友/text_2.png");
        FImage imgtext_3 = FContent.LoadImage(@"ui/好友/text_3.png");
        FImage imgtext_4 = FContent.LoadImage(@"ui/好友/text_4.png");
        FImage imgtext_5 = FContent.LoadImage(@"ui/好友/text_5.png");
        FImage imgtext_6 = FContent.LoadImage(@"ui/好友/text_6.png");
        FImage imgTitleBarGrey = FContent.LoadImage(@"ui/好友/TitleBarGrey.png");
        FImage imgTitleBarbrown = FContent.LoadImage(@"ui/好友/TitleBarbrown.png");
        FImage imgTitleBarNormal = FContent.LoadImage(@"ui/好友/TitleBarNormal.png");
        FImage imgvioletLight = FContent.LoadImage(@"ui/好友/violetLight.png");
        FImage imgWechatInvitation = FContent.LoadImage(@"ui/好友/WechatInvitation.png");
        FImage imgWhiteLight = FContent.LoadImage(@"ui/好友/WhiteLight.png");
        FImage imgPanelShadow = FContent.LoadImage(@"ui/好友/PanelShadow.png");
        FImage imgManager = FContent.LoadImage(@"ui/好友/管理.png");
        FImage imgGetAll = FContent.LoadImage(@"ui/好友/全部接收.png");
        FImage imgSetAll = FContent.LoadImage(@"ui/好友/批量送礼.png");
        FImage imgHint = FContent.LoadImage(@"ui/好友/hint.png");
        FImage imgPanelBrown = FContent.LoadImage(@"ui/好友/BrownPanel.png");
        FImage imgIcon = FContent.LoadImage(@"ui/好友/好友icon.png");

        FImage imgGit = FContent.LoadImage(FContent.PATH_UI + @"好友/GiftIcon.png");
        /// <summary>
        /// Played in order by DrawGiveGitAniamtion; their count sets each frame's duration, since
        /// 800 ms is split evenly among them.
        /// </summary>
        FImage[] textAnimationImages = new[]
            {
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0001.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0002.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0003.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0004.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0005.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0006.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0007.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0008.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0009.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0010.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0011.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0012.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0013.png"),
                FContent.LoadImage(FContent.PATH_UI + @"好友/GIFT0014.png"),
            };
        #endregion

        public FrmFriends(Game game) : base(game)
        {
            // Sized from the template table at construction, so the count stays fixed for this
            // form's lifetime.
            platformRichtext = new RichTextBlock2[Templates.FriendInviteRewards.Count];
            for (int i = 0; i < platformRichtext.Length; i++)
            {
                platformRichtext[i] = new RichTextBlock2(this, null, 300);
                platformRichtext[i].Text = Templates.FriendInviteRewards[i].Context;
            }
            // 创建组件
            tabTop = new CTab(this, imgTitleBarNormal, imgTitleBarGrey);
            tabTop.TabWidth = imgTitleBarbrown.Width - 8;
            // Each tab callback clears the avatar cache before changing mode, because sprites is
            // keyed by row index and the same index names a different player in the other list.
            // The GameNew tab also requests random players, and their result refills queryPlayers.
            tabTop.AddTab(imgtext_1, () => { sprites.Clear(); viewMode = FrmFriendViewMode.GameFriend; return true; });
            tabTop.AddTab(imgtext_3, () => { GameCenter.Controller.Friend.RandomPlayer(); sprites.Clear(); viewMode = FrmFriendViewMode.GameNew; return true; });
            tabTop.X = 370;
            tabTop.Y = 261;

            txtFriendNumber = new RichTextBlock2(this, imgbanner, 300);
            txtFriendNumber.X = 328;
            txtFriendNumber.Y = 194;

            txtGiveGifNumber = new RichTextBlock2(this, imgbanner, 300);
            txtGiveGifNumber.X = 298;
            txtGiveGifNumber.Y = Game.LOGIC_HEIGHT - 255;

            txtGetGifNumber = new RichTextBlock2(this, imgbanner, 300);
            txtGetGifNumber.X = 60;
            txtGetGifNumber.Y = Game.LOGIC_HEIGHT - 255;

            txtBottomInfo = new RichTextBlock2(this, null, 300);
            txtBottomInfo.X = 60;
            txtBottomInfo.Y = Game.LOGIC_HEIGHT - 218;
            txtBottomInfo.Text = Lang.Trans("<c r=80 g=64 b=34>收到礼物可增加1点</c><i u=ui/好友/heart.png><c r=80 g=64 b=34>好友度</c>");

            inputName = new CInputBox(this, 444, 60, 0);
            inputName.X = 73;
            inputName.Y = Game.LOGIC_HEIGHT - 270;
            inputName.FontColor = Color.black;
            inputName.Tips = Lang.Trans("输入需要查找的玩家名称");

            btnAcceptButton = new CButtonZoom(this, imgApplicationButton, imgApplicationButtonGrey, 0, 460, 35);
            btnAcceptButton.Click += (s, e) =>
            {
                // Tag holds the row index into queryPlayers; the invite is sent by that player's
                // id.
                int index = (int)(s as CButtonZoom).Tag;
                SimplePlayerInfo simple = queryPlayers[index];
                GameCenter.Controller.Friend.InviteFriends(simple.PlayerId);
            };
            btnReturn = new CButtonZoom(this, imgBackButton, null, 0, 42, (int)Game.LOGIC_HEIGHT - 170 - 15);
            btnReturn.Click += (s, e) =>
            {
                Game.FrmMyBase.Show();
            };
            btnGetAllGits = new CButtonZoom(this, imgGetAll, null, 0, 312, (int)(Game.LOGIC_HEIGHT - 145 - 15));
            btnGetAllGits.Click += (s, e) =>
            {
                // Collects, in GameFriends order, friends whose gift can still be collected today,
                // stopping at the remaining daily quota. Example: MaxGetGiftTop 10 and
                // TodayGetGift 7 give p = 3, so only the first three eligible friends are sent. If
                // p starts at 0, the loop breaks on its first pass and the request still goes out
                // with an empty array.
                List<int> pids = new List<int>();
                int p = GameCenter.Controller.Model.Player.Friend.MaxGetGiftTop - GameCenter.Controller.Model.Player.Friend.TodayGetGift;
                for (int i = 0; i < GameCenter.Controller.Model.Player.Friend.GameFriends.Count; i++)
                {
                    FriendNode node = GameCenter.Controller.Model.Player.Friend.GameFriends[i];
                    if (node.CanGetGiftToday && p > 0)
                    {
                        pids.Add(node.Player.PlayerId);
                        p--;
                    }
                    if (p == 0)
                    {
                        break;
                    }
                }
                GameCenter.Controller.Friend.GetGift(pids.ToArray());
            };
            btnSetAllGits = new CButtonZoom(this, imgSetAll, null, 0, 502, (int)(Game.LOGIC_HEIGHT - 145 - 15));
            btnSetAllGits.Click += (s, e) =>
            {
                List<int> pids = new List<int>();
                // Same quota walk for sending: friends not yet sent a gift today, capped at
                // MaxSendGiftTop minus TodayGiveGift.
                int p = GameCenter.Controller.Model.Player.Friend.MaxSendGiftTop - GameCenter.Controller.Model.Player.Friend.TodayGiveGift;
                for (int i = 0; i < GameCenter.Controller.Model.Player.Friend.GameFriends.Count; i++)
                {
                    FriendNode node = GameCenter.Controller.Model.Player.Friend.GameFriends[i];
                    if (!node.IsSendGiftToday && p > 0)
                    {
                        pids.Add(node.Player.PlayerId);
                        p--;
                    }
                    if (p == 0)
                    {
                        break;
                    }
                }
                GameCenter.Controller.Friend.SendGift(pids.ToArray());
            };
            btnReceivePresentNormal = new CButtonZoom(this, imgReceivePresentNormal, imgReceivePresentAlready, 0, 0, 0);
            btnReceivePresentNormal.IsDisenableCanClock = true;
            btnReceivePresentNormal.Click += (s, e) =>
            {
                // The handler has a branch for a disabled copy. UpdateGameFriend sets IsEnable
                // from CanGetGiftToday, and that flag picks between requesting the gift and a
                // notice that it was already collected today.
                CButtonZoom button = s as CButtonZoom;
                if (button.IsEnable)
                {
                    int index = (int)button.Tag;
                    FriendNode node = GameCenter.Controller.Model.Player.Friend.GameFriends[index];
                    GameCenter.Controller.Friend.GetGift(new int[] { node.Player.PlayerId });
                }
                else
                {
                    FrmMessage.Float(Lang.Trans("今天已收过礼物,第二天可以再次收取"), 2000, null, null, null, 380f, true);
                }
            };
            btnGivePresentNormal = new CButtonZoom(this, imgGivePresentNormal, imgGivePresentAlready, 0, 0, 0);
            btnGivePresentNormal.IsDisenableCanClock = true;
            btnGivePresentNormal.Click += (s, e) =>
            {
                // Same pattern for giving: IsEnable is set from !IsSendGiftToday, and a disabled
                // copy shows the already-sent notice instead of sending.
                CButtonZoom button = s as CButtonZoom;
                if (button.IsEnable)
                {
                    int index = (int)button.Tag;
                    FriendNode node = GameCenter.Controller.Model.Player.Friend.GameFriends[index];
                    GameCenter.Controller.Friend.SendGift(new int[] { node.Player.PlayerId });
                }
                else
                {
                    FrmMessage.Float(Lang.Trans("今天已送过礼物,第二天可以再次送礼"), 2000, null, null, null, 380f, true);
                }
            };
            btnRefreshButton = new CButtonZoom(this, imgRefreshButton, null, 0, 502, (int)Game.LOGIC_HEIGHT - 145 - 15);
            btnRefreshButton.Click += (s, e) =>
            {
                // Asks for a new random set; the reply replaces queryPlayers through
                // RandomPlayerResult.
                GameCenter.Controller.Friend.RandomPlayer();
            };
            btnSearchButton = new CButtonZoom(this, imgSearchButton, null, 0, 536, (int)Game.LOGIC_HEIGHT - 266);
            btnSearchButton.Click += (s, e) =>
            {
                // The typed name is sent as is; the reply comes back through QueryFriendResult,
                // which replaces queryPlayers.
                GameCenter.Controller.Friend.QueryPlayer(inputName.Text);
            };
            btnDisposeApplicationButton = new CButtonZoom(this, imgDisposeApplicationButton, null, 0, 312, (int)Game.LOGIC_HEIGHT - 145 - 15);
            btnDisposeApplicationButton.Click += (s, e) =>
            {
                Game.FrmNewFriendList.ShowDialog();
                // Clears showHint once the request list has been opened, so the hint stops
                // drawing.
                showHint = false;
            };
            btnGetIcon = new CButtonZoom(this, imgGetIcon, imgGettedIcon, 0, 0, 0);
            btnGetIcon.Click += (s, e) =>
            {
                int index = (int)(s as CButtonZoom).Tag;
                FriendNode node = GameCenter.Controller.Model.Player.Friend.GameFriends[index];
                GameCenter.Controller.Friend.SendGift(new int[] { node.Player.PlayerId });
            };
            btnManager = new CButtonZoom(this, imgManager, null, 0, 540, 182);
            btnManager.Click += (s, e) =>
            {
                Game.FrmFriendManager.Show();
            };
            btnWechatInvitation = new CButtonZoom(this, imgWechatInvitation, null, 0, 424, (int)Game.LOGIC_HEIGHT - 162);

            // Template row controls: GetCopyButton(i) returns the per-row copy that DrawData and
            // UpdataData position and run.
            ctrlGameFriend = new FrmItemGameFriend(this);
            ctrlGameNew = new FrmItemGameNew(this);
            dataList = new CDataListView(this);
            dataList.X = 39;
            dataList.Y = 311;
            dataList.ColumnShowCount = 1;
            // This is only the initial size; OnDraw sets DrawSize and InputSize again every frame
            // from the current mode.
            dataList.DrawSize = dataList.InputSize = new Vector2(Game.LOGIC_WIDTH, Game.LOGIC_HEIGHT - 315 - 294);
            dataList.DrawData = (g, px, py, i) =>
            {
                // Both friend modes share FrmItemGameFriend copies, GameNew uses FrmItemGameNew
                // copies, and PlatformNew is drawn by this form's own method. px and py are
                // written to ox and oy on the copy before it draws.
                switch (viewMode)
                {
                    case FrmFriendViewMode.GameFriend:
                    case FrmFriendViewMode.PlatformFriend:
                        var itemGameFriend = ctrlGameFriend.GetCopyButton(i) as FrmItemGameFriend;
                        itemGameFriend.ox = px;
                        itemGameFriend.oy = py;
                        itemGameFriend.Draw(g);
                        break;
                    case FrmFriendViewMode.GameNew:
                        var itemGameNew = ctrlGameNew.GetCopyButton(i) as FrmItemGameNew;
                        itemGameNew.ox = px;
                        itemGameNew.oy = py;
                        itemGameNew.Draw(g);
                        break;
                    case FrmFriendViewMode.PlatformNew:
                        DrawPlatformNew(g, px, py, i);
                        break;
                }
            };
            dataList.UpdataData = (i, timer, px, py) =>
            {
                // Mirrors DrawData, so each row's copy is positioned the same way before it
                // updates.
                switch (viewMode)
                {
                    case FrmFriendViewMode.GameFriend:
                    case FrmFriendViewMode.PlatformFriend:
                        var itemGameFriend = ctrlGameFriend.GetCopyButton(i) as FrmItemGameFriend;
                        itemGameFriend.ox = px;
                        itemGameFriend.oy = py;
                        itemGameFriend.Update(timer);
                        break;
                    case FrmFriendViewMode.GameNew:
                        var itemGameNew = ctrlGameNew.GetCopyButton(i) as FrmItemGameNew;
                        itemGameNew.ox = px;
                        itemGameNew.oy = py;
                        itemGameNew.Update(timer);
                        break;
                    case FrmFriendViewMode.PlatformNew:
                        UpdatePlatformNew(i, timer, px, py);
                        break;
                }
            };
            dataList.GetDataLength = () =>
            {
                // The row count comes from the list behind the current mode. GameNew has zero rows
                // while queryPlayers is null, and a mode not listed also yields zero.
                switch (viewMode)
                {
                    case FrmFriendViewMode.GameFriend:
                        return GameCenter.Controller.Model.Player.Friend.GameFriends.Count;
                    case FrmFriendViewMode.PlatformFriend:
                        return GameCenter.Controller.Model.Player.Friend.SNSFriends.Count;
                    case FrmFriendViewMode.GameNew:
                        if (queryPlayers != null)
                        {
                            return queryPlayers.Length;
                        }
                        return 0;
                    case FrmFriendViewMode.PlatformNew:
                        return Templates.FriendInviteRewards.Count;
                }
                return 0;
            };
            // Each row is one friend bar tall plus 10 px, matching the y + 10 and y + 12 offsets
            // the row drawers use for their bar.
            dataList.DataSize = new Vector2(imgFriendBar.Width, imgFriendBar.Height + 10);
            btnEffect = new CButtonViewArtifact(this, ArtifactModuleTypes.Friends, 300);
            btnEffect.X = 552;
            btnEffect.Y = Game.LOGIC_HEIGHT - 310;
            GameCenter.Controller.Friend.SendGiftResult += (s, e) =>
            {
                // A successful send plays the gift animation; any other result is shown as the
                // enum's description.
                if (e.Result == SendGiftResults.Success)
                {
                    DrawGiveGitAniamtion();
                }
                else
                {
                    FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380f, true);
                }
            };
            GameCenter.Controller.Friend.QueryFriendResult += (s, e) =>
            {
                // A new result reuses row indices for different players, so the cached avatars are
                // dropped along with the old list.
                queryPlayers = e.Players;
                sprites.Clear();
            };
            GameCenter.Controller.Friend.RandomPlayerResult += (s, e) =>
            {
                queryPlayers = e.Players;
                sprites.Clear();
            };
            GameCenter.Controller.Friend.InviteFriendsResult += (s, e) =>
            {
                if (e.Result == InviteFriendResult.Success)
                {
                    // On success, the float names the invited player taken from e.NewInvite.
                    FrmMessage.Float(Lang.TransFormat("向 {0} 发出邀请。", e.NewInvite.Player.PlayerName), 2000, null, null, null, 380f, true);
                }
                else
                {
                    FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380f, true);
                }
            };
            GameCenter.Controller.Friend.QueryFriendInfoResult += (s, e) =>
            {
                // Only a successful lookup opens the hero view, after initialising it with the
                // returned player.
                if (e.IsScuess)
                {
                    Game.FrmPlayerHerosView.InitForm(e.Player);
                    Game.FrmPlayerHerosView.ShowDialog();
                }
            };
            GameCenter.Controller.Friend.InviteFriendsByOtherResult += (s, e) =>
            {
                // Only raises the hint when the request list is not already on screen.
                if (!Game.FrmNewFriendList.IsVisable)
                {
                    showHint = true;
                }
            };
            GameCenter.Controller.Achievement.UpdateAchievementEvent += (s, e) =>
            {
                // Only the first entry of UpdateData and ChangeCount is examined, and only
                // artifact achievements. The button is rebound each time, but the add animation
                // plays only when the count rose, this form is visible, and the template id is
                // found in the first group returned for the Friends module.
                if (e.UpdateData[0].Template.AchievementType != AchievementTypes.Artifact)
                {
                    return;
                }
                if (btnEffect != null)
                {
                    var log = GameCenter.Controller.Achievement.GetAchievementsForArtifact(ArtifactModuleTypes.Friends)[0].FirstOrDefault(o => o.TemplateId == e.UpdateData[0].TemplateId);
                    btnEffect.BindData();
                    int value = e.ChangeCount[0];
                    if (value > 0 && IsVisable && log != null)
                    {
                        btnEffect.PlayAddArtifact(value);
                    }
                }
            };
            GameCenter.Controller.Friend.GetGiftResult += (s, e) =>
            {
                // Successful collections give no message here; only failures are shown.
                if (e.Result != GetGiftResult.Success)
                {
                    FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380f, true);
                }
            };
            GameCenter.Controller.Friend.RemoveFriend += (s, e) =>
            {
               // Shows a fixed success message for every RemoveFriend event, without reading its
               // arguments.
               FrmMessage.Float(Lang.Trans("删除好友成功"), 2000, null, null, null, 380f, true);
            };
            // Selects the first tab, the game friend list, as the starting mode.
            tabTop.Select(0);
        }

        #region 方法重写
        protected override void OnUpdate(int milliseconds)
        {
            // The labels are rebuilt every frame from the model, so they follow server changes
            // without any explicit refresh.
            txtFriendNumber.Text = Lang.TransFormat("当前好友 <c r=255 g=255 b=0>{0}/</c>{1}", GameCenter.Controller.Model.Player.Friend.GameFriends.Count, GlobalTemplate.Friend.FriendMaxCount);
            if (viewMode == FrmFriendViewMode.GameFriend || viewMode == FrmFriendViewMode.PlatformFriend)
            {
                // Going by their text, txtGetGifNumber shows the sent-gift count and
                // txtGiveGifNumber shows the received count.
                txtGetGifNumber.Text = Lang.TransFormat("送礼次数 <c r=255 g=255 b=0>{0}/{1}</c>", GameCenter.Controller.Model.Player.Friend.TodayGiveGift, GameCenter.Controller.Model.Player.Friend.MaxSendGiftTop);
                txtGiveGifNumber.Text = Lang.TransFormat("收礼次数 <c r=255 g=255 b=0>{0}/{1}</c>", GameCenter.Controller.Model.Player.Friend.TodayGetGift, GameCenter.Controller.Model.Player.Friend.MaxGetGiftTop);
                // Only the controls drawn in the current mode are updated; hidden ones are left
                // alone.
                btnGetAllGits.Update(milliseconds);
                btnSetAllGits.Update(milliseconds);
            }
            else if (viewMode == FrmFriendViewMode.GameNew)
            {
                inputName.Update(milliseconds);
                btnSearchButton.Update(milliseconds);
                btnRefreshButton.Update(milliseconds);
                btnDisposeApplicationButton.Update(milliseconds);
            }
            else if (viewMode == FrmFriendViewMode.PlatformNew)
            {
                btnWechatInvitation.Update(milliseconds);
            }
            btnManager.Update(milliseconds);
            tabTop.Update(milliseconds);
            btnReturn.Update(milliseconds);
            dataList.Update(milliseconds);
            // The artifact button updates, and in OnDraw draws, only in the two friend modes.
            if (viewMode == FrmFriendViewMode.GameFriend || viewMode == FrmFriendViewMode.PlatformFriend)
            {
                btnEffect.Update(milliseconds);
            }
        }
        protected override void OnDraw(FGraphics g)
        {
            g.ScaleYDraw(imgPanelBG, 0, 158, 350, 300, (int)Game.LOGIC_HEIGHT - 158 - 104, 0, null);
            g.Draw(imgIcon, 73, 64, 0);
            // The brown panel's y2 argument is 40 smaller in GameNew, the mode that adds the
            // search bar above the list.
            int y2 = (int)Game.LOGIC_HEIGHT - (viewMode == FrmFriendViewMode.GameNew ? 601 : 561);
            g.ScaleYDraw(imgPanelBrown, 23, 293, 50, 70, y2, 0, null);

            if (viewMode == FrmFriendViewMode.GameNew)
            {
                g.Draw(imgSearchBar, 25, Game.LOGIC_HEIGHT - 300, 0);
                inputName.Draw(g);
                btnSearchButton.Draw(g);
                btnRefreshButton.Draw(g);
                btnDisposeApplicationButton.Draw(g);
                if (showHint)
                {
                    g.Draw(imgHint, btnDisposeApplicationButton.X + 148, btnDisposeApplicationButton.Y + 0, 0);
                }
                // The list's draw and input area is resized every frame: LOGIC_HEIGHT - 651 tall
                // in GameNew versus LOGIC_HEIGHT - 594 otherwise, 57 px shorter to make room for
                // the search bar.
                dataList.DrawSize = dataList.InputSize = new Vector2(Game.LOGIC_WIDTH, Game.LOGIC_HEIGHT - 609 - 42);
            }
            else
            {
                dataList.DrawSize = dataList.InputSize = new Vector2(Game.LOGIC_WIDTH, Game.LOGIC_HEIGHT - 184 - 293 - 75 - 42);
            }
            // Drawn in this order so that the text and buttons after the list land on top of it.
            tabTop.Draw(g);
            dataList.Draw(g);
            txtFriendNumber.Draw(g);
            btnManager.Draw(g);
            if (viewMode == FrmFriendViewMode.GameFriend || viewMode == FrmFriendViewMode.PlatformFriend)
            {
                txtGetGifNumber.Draw(g);
                txtGiveGifNumber.Draw(g);
                txtBottomInfo.Draw(g);
                btnGetAllGits.Draw(g);
                btnSetAllGits.Draw(g);
            }
            else if (viewMode == FrmFriendViewMode.PlatformNew)
            {
                btnWechatInvitation.Draw(g);
            }
            btnReturn.Draw(g);
            if (viewMode == FrmFriendViewMode.GameFriend || viewMode == FrmFriendViewMode.PlatformFriend)
            {
                btnEffect.Draw(g);
            }
        }
        #endregion

        #region 渲染列表
        void DrawGameFriend(FGraphics g, float x, float y, int index)
        {
        }
        /// <summary>
        /// Controls are placed at x - X and y - Y, turning list coordinates into form-relative
        /// ones. Direct graphics calls in the draw methods use x and y unchanged.
        /// </summary>
        void UpdateGameFriend(int index, int timer, float x, float y)
        {
            FriendNode node = GameCenter.Controller.Model.Player.Friend.GameFriends[index];
            {
                CButtonZoom btnReceive = btnReceivePresentNormal.GetCopyButton(index);
                // The enable states mirror today's flags: receive while CanGetGiftToday, give
                // while not IsSendGiftToday.
                btnReceive.IsEnable = node.CanGetGiftToday;
                btnReceive.X = x - X + 386;
                btnReceive.Y = y - Y + 35;
                btnReceive.Update(timer);
            }
            {
                CButtonZoom btnGive = btnGivePresentNormal.GetCopyButton(index);
                btnGive.IsEnable = !node.IsSendGiftToday;
                btnGive.X = x - X + 506;
                btnGive.Y = y - Y + 35;
                btnGive.Update(timer);
            }
            // Only InGame friends get an avatar. The sprite is created on first use for this row
            // index and reused on later frames until the cache is cleared.
            if (node.From == PlatformTypes.InGame)
            {
                if (!sprites.ContainsKey(index))
                {
                    sprites[index] = FSprite.CreateSpriteByID(node.Player.IconId, this);
                }
                FSprite avata = sprites[index];
                avata.X = x - X + 66;
                avata.Y = y - Y + 100;
                avata.Update(timer);
            }
        }
        void DrawGameNew(FGraphics g, float x, float y, int index)
        {
            SimplePlayerInfo player = queryPlayers[index];
            // f is the existing friendship with this player, if any; it decides the first of the
            // row's status branches.
            FriendNode f = GameCenter.Controller.Model.Player.Friend.GameFriends.FirstOrDefault(o => o.Player.PlayerId == player.PlayerId);
            g.Draw(imgYellowLight, x + 16, y + 20, 0);
            g.Draw(imgFriendBar, x, y + 10, 0);
            if (!sprites.ContainsKey(index))
            {
                sprites[index] = FSprite.CreateSpriteByID(player.IconId, this);
            }
            FSprite avata = sprites[index];
            avata.X = x - X + 66;
            avata.Y = y - Y + 100;
            avata.Draw(g);
            g.Text(player.PlayerName, x + 130, y + 62, new Color(80 / 255.0f, 64 / 255.0f, 34 / 255.0f), null, 0, null, 110, null);
            g.Text(Lang.TransFormat("战力 {0}", player.Hp), x + 130, y + 108, new Color(80 / 255.0f, 64 / 255.0f, 34 / 255.0f), null, 0, null, 110, null);
            g.CenterText(Lang.TransFormat("LV {0}", player.Level), x + 66, y + 125, new Color(254 / 255.0f, 211 / 255.0f, 80 / 255.0f), null, 0, null, 110, null);
            // Priority: an existing friend shows the icon; a pending request from them shows an
            // already-applied label; otherwise our own invite decides. No invite gives an enabled
            // apply button, Deny shows a declined label, Friend shows the icon, and any other
            // status shows a disabled apply button.
            if (f != null)
            {
                g.Draw(imgFriendAlreadyIcon, x + 470, y + 33);
            }
            else if (GameCenter.Controller.Model.Player.Friend.InviteMeList.FirstOrDefault(o => o.Player.PlayerId == player.PlayerId) != null)
            {
                g.AnchorRightText(Lang.Trans("对方已申请"), x + 580, y + 66, new Color(54 / 255.0f, 131 / 255.0f, 30 / 255.0f), null, 0, null, 110, null);
            }
            else
            {
                var invite = GameCenter.Controller.Model.Player.Friend.InviteList.FirstOrDefault(o => o.Player.PlayerId == player.PlayerId);
                if (invite == null)
                {
                    CButtonZoom btnAccept = btnAcceptButton.GetCopyButton(index);
                    btnAccept.IsEnable = true;
                    btnAccept.X = x - X + 460;
                    btnAccept.Y = y - Y + 46;
                    btnAccept.Draw(g);
                }
                else if (invite.Status == InviteFriendStatus.Deny)
                {
                    g.AnchorRightText(Lang.Trans("对方已拒绝"), x + 580, y + 66, new Color(191 / 255.0f, 22 / 255.0f, 9 / 255.0f), null, 0, null, 110, null);
                }
                else if (invite.Status == InviteFriendStatus.Friend)
                {
                    g.Draw(imgFriendAlreadyIcon, x + 470, y + 33);
                }
                else
                {
                    var btnAccept = btnAcceptButton.GetCopyButton(index);
                    btnAccept.IsEnable = false;
                    btnAccept.X = x - X + 460;
                    btnAccept.Y = y - Y + 46;
                    btnAccept.Draw(g);
                }
            }
        }
        void UpdateGameNew(int index, int timer, float x, float y)
        {
            SimplePlayerInfo player = queryPlayers[index];
            var invite = GameCenter.Controller.Model.Player.Friend.InviteList.FirstOrDefault(o => o.Player.PlayerId == player.PlayerId);
            if (!sprites.ContainsKey(index))
            {
                sprites[index] = FSprite.CreateSpriteByID(player.IconId, this);
            }
            FSprite avata = sprites[index];
            avata.X = x - X + 66;
            avata.Y = y - Y + 100;
            avata.Update(timer);
            // Only a row with no outgoing invite updates its apply button, matching the enabled
            // copy drawn for that case. The avatar is cached per row index, as in the draw.
            if (invite == null)
            {
                CButtonZoom btnAccept = btnAcceptButton.GetCopyButton(index);
                btnAccept.IsEnable = true;
                btnAccept.X = x - X + 460;
                btnAccept.Y = y - Y + 46;
                btnAccept.Update(timer);
            }
        }
        void DrawPlatformNew(FGraphics g, float x, float y, int index)
        {
            // reward is null for indices past the server's status list, and such rows fall through
            // to the progress text.
            FriendInviteRewardStatus reward = index >= 0 && index < GameCenter.Controller.Model.Player.Friend.InviteRewardStatus.Count ? GameCenter.Controller.Model.Player.Friend.InviteRewardStatus[index] : null;
            FriendInviteRewardTemplate template = Templates.FriendInviteRewards[index];
            g.Draw(imgNormalBar, x, y + 12, 0);
            CButtonZoom btn = btnGetIcon.GetCopyButton(index);
            btn.X = x - X + 386;
            btn.Y = y - Y + 35;
            // A claimable reward draws an enabled icon and an already-claimed one a disabled icon.
            // Anything else shows progress as InvitePlayerNum/PlayerNum, for example 2/5 for two
            // invites toward a five-player reward.
            if (reward != null && reward.CanGet)
            {
                btn.IsEnable = true;
                btn.Draw(g);
            }
            else if (reward != null && reward.IsGet)
            {
                btn.IsEnable = false;
                btn.Draw(g);
            }
            else
            {
                g.AnchorRightText(string.Format("{0}/{1}", GameCenter.Controller.Model.Player.Friend.InvitePlayerNum, template.PlayerNum), x + 550, y + 82, new Color(62 / 255f, 135 / 255f, 3 / 255f), null, 0, null, 110, null);
            }
            // The rich text for this index was built from the same template's Context in the
            // constructor.
            platformRichtext[index].X = x - X + 74;
            platformRichtext[index].Y = y - Y + 56;
            platformRichtext[index].Draw(g);
        }
        void UpdatePlatformNew(int index, int timer, float x, float y)
        {
            FriendInviteRewardStatus reward = index >= 0 && index < GameCenter.Controller.Model.Player.Friend.InviteRewardStatus.Count ? GameCenter.Controller.Model.Player.Friend.InviteRewardStatus[index] : null;
            CButtonZoom btn = btnGetIcon.GetCopyButton(index);
            btn.X = x - X + 386;
            btn.Y = y - Y + 35;
            // Only a claimable row updates its icon copy.
            if (reward != null && reward.CanGet)
            {
                btn.IsEnable = true;
                btn.Update(timer);
            }
        }
        #endregion

        /// <summary>
        /// 显示时
        /// </summary>
        protected override void OnShowed()
        {
            // Sets FrmQuestDone.OpenWin to Wins.Friends and rebinds the artifact button before the
            // base show logic runs.
            Game.FrmQuestDone.OpenWin = Wins.Friends;
            btnEffect.BindData();
            base.OnShowed();
        }

        /// <summary>
        /// 关闭时
        /// </summary>
        protected override void OnClosed()
        {
            // Drops the cached avatars, so a later show rebuilds them for whatever lists are
            // loaded then.
            sprites.Clear();
            base.OnClosed();
        }

        public string GetLastLoginTimeString(DateTime lastLoginTime)
        {
            // Measured against server time. Days are truncated and capped at 7: 3.6 days reads 3,
            // 30 hours reads 1 day, and 12 days reads 7. Under a day, more than one hour shows
            // truncated hours (5.9 reads 5). One hour or less, including a login time later than
            // server time, reads online.
            var timeSpan = OneServer.NowTime - lastLoginTime;
            if (timeSpan.TotalDays >= 1)
            {
                if (timeSpan.TotalDays > 7)
                {
                    return Lang.TransFormat("最后在线{0}天前", 7);
                }
                else
                {
                    return Lang.TransFormat("最后在线{0}天前", (int)timeSpan.TotalDays);
                }
            }
            else if (timeSpan.TotalHours > 1)
            {
                return Lang.TransFormat("最后在线{0}小时前", (int)timeSpan.TotalHours);
            }
            else
            {
                return Lang.TransFormat("在线");
            }
        }


        /// <summary>
        /// Static images, loaded once and shared by all instances; being internal, they are
        /// reachable from other types in the assembly.
        /// </summary>
        internal static FImage imgFriendAlreadyIcon = FContent.LoadImage(@"ui/好友/FriendAlreadyIcon.png");
        internal static FImage imgnew = FContent.LoadImage(@"ui/好友/new.png");
        internal static FImage imgheart = FContent.LoadImage(@"ui/好友/heart.png");
        internal static FImage imgYellowLight = FContent.LoadImage(@"ui/好友/YellowLight.png");
        /// <summary>
        /// Static avatar cache keyed by row index rather than player id, and shared across
        /// instances. Tab switches, new query or random results, and closing the form all clear it,
        /// so a row does not keep the previous occupant's avatar.
        /// </summary>
        internal static Dictionary<int, FSprite> sprites = new Dictionary<int, FSprite>();
    }
}
