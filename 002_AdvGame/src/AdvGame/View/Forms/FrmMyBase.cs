/*
 * Shows the player's base as a horizontally scrolling map with building buttons that each open
 * another form. The constructor builds every button, hooks up its click handler and sets up a
 * one-item scroll panel whose draw callback, DrawItem, repositions and draws all buttons against
 * the current scroll position each frame. OnUpdate ticks the widgets and, every frame, shows
 * either the working or the locked copy of four buildings according to IsOpenMenu. The scroll
 * offset is saved in curPnlOffsetX and put back in OnShowed. Friend events raise showFriendHint,
 * which a click on the friend button clears.
 */
using System;

using UnityEngine;

using Adventure.Client.Entity;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;

using DogSE.Library.Util;

using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using AdvGame.View;

namespace AdvGame.View.Forms
{
    class FrmMyBase : FrmRecordClient
    {
        /// <summary>
        /// Its height sets the scroll panel's height and is used to centre the form vertically.
        /// </summary>
        FImage m_imgBackground;

        /// <summary>
        /// Each lock icon is added as a child of the matching locked button copy and is shown or
        /// hidden together with it in OnUpdate.
        /// </summary>
        CImage m_lockShenDianImg;
        CImage m_lockShangHuiImg;
        CImage m_lockFengShenImg;
        private CButtonZoom m_btnLianJin;
        private CButtonZoom m_btnPaiHangBang;
        private CButtonZoom m_btnShangHui;
        /// <summary>
        /// Locked copy of a building: same image and bounds as the working button and placed at the
        /// same spot in DrawItem. OnUpdate keeps only one of the pair visible and enabled.
        /// </summary>
        CButtomZoom2 m_btnShangHuiDisable;
        private CButtonZoom m_btnShenDian;
        CButtomZoom2 m_btnShenDianDisable;
        private CButtonZoom m_btnFriend;
        private CButtonZoom m_btnFengShen;
        CButtomZoom2 m_btnFengShenDisable;
        /// <summary>
        /// The quest button has no locked copy and is always updated and drawn.
        /// </summary>
        CButtomZoom2 m_btnQuest;
        private CButtonZoom m_btnTradeTroop;
        CButtomZoom2 m_btnTradeTroopDisable;
        CImage m_lockTradeTroop;

        /// <summary>
        /// Holds the whole map as a single data item that scrolls only along X.
        /// </summary>
        CDataListView m_scrollPanel;
        /// <summary>
        /// Badge image drawn over the friend, quest and FS buttons when they have something
        /// waiting.
        /// </summary>
        FImage imgHint;

        CImage imgCanSign;

        /// <summary>
        /// Set by the friend event handlers only while the friends form is hidden, and cleared when
        /// the friend button is clicked.
        /// </summary>
        bool showFriendHint;
        /// <summary>
        /// Read once in OnShowing and only used for the FS badge, so that badge follows the unlock
        /// state at show time, while OnUpdate checks the menu state on every frame.
        /// </summary>
        bool isOpenFS;

        public override FrmType Type
        {
            get
            {
                return FrmType.Center;
            }
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { FContent.PATH_UI + "基地" };
            }
        }

        /// <summary>
        /// Puts back the last scroll position so the map reopens where the player left it. It also
        /// calls RestToBase on the bottom menu before the base handler runs.
        /// </summary>
        protected override void OnShowed()
        {
            Game.FrmBottomMenu.RestToBase();
            m_scrollPanel.OffsetX = curPnlOffsetX;
            base.OnShowed();
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.MyBase; }
        }

        protected override bool OnShowing()
        {
            isOpenFS = GameCenter.Controller.Player.IsOpenMenu(MenuTypes.FS);

            return base.OnShowing();
        }
        /// <summary>
        /// Starting scroll offset before the player has dragged the map. The Moved handler
        /// overwrites it and OnShowed applies it.
        /// </summary>
        int curPnlOffsetX = 190;
        public FrmMyBase(Game game)
            : base(game)
        {
            imgHint = FContent.LoadImage(FContent.PATH_UI + "基地/hint.png");
            m_imgBackground = FContent.LoadImage(FContent.PATH_UI + "基地/世界地图背景.png");

            // Each building follows the same pattern: create the button from its image, set its
            // hit bounds, turn off press scaling and attach a click handler. Where a building can
            // be locked, a second copy and a lock icon are built next.
            m_btnPaiHangBang = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "基地/排行榜.png"));
            m_btnPaiHangBang.Bounds = new Rect(84, 84, 250, 226);
            m_btnPaiHangBang.IsPressScale = false;
            // Requests three ranking lists (last order, friend order, FS order), then initialises
            // the ranking form with 0 and shows it.
            m_btnPaiHangBang.Click += delegate(object s, EventArgs e)
            {
                GameCenter.Controller.PlayerOrder.GetPlayersLastOrder();
                GameCenter.Controller.PlayerOrder.GetFriendOrder();
                GameCenter.Controller.PlayerOrder.GetFSOrder();
                Game.FrmPlayerOrder.InitForm(0);
                Game.FrmPlayerOrder.Show();
            };

            m_btnLianJin = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "基地/炼金.png"));
            m_btnLianJin.Bounds = new Rect(80, 110, 240, 200);
            m_btnLianJin.IsPressScale = false;
            // Only players flagged IsSuperMan reach the GM form from here. The button is also
            // updated and drawn only for them in OnUpdate and DrawItem.
            m_btnLianJin.Click += delegate(object s, EventArgs e)
            {
                if (GameCenter.Controller.Model.Player.IsSuperMan)
                {
                    Game.FrmGMMain.Show();
                }
                else
                {
                    FrmMessage.Float(Lang.Trans("功能尚未开放"));
                }
            };

            m_btnShangHui = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "基地/商会.png"));
            m_btnShangHui.IsPressScale = false;
            m_btnShangHui.Bounds = new Rect(70, 120, 266, 180);
            m_btnShangHui.Click += delegate(object s, EventArgs e)
            {
                Game.FrmTrade.RefreshTrade();
                Game.FrmTrade.Show();
            };
            m_btnShangHuiDisable = new CButtomZoom2(this, FContent.LoadImage(FContent.PATH_UI + "基地/商会.png"));
            m_btnShangHuiDisable.IsPressScale = false;
            m_btnShangHuiDisable.Bounds = new Rect(70, 120, 266, 180);
            // Clicking the locked trade house opens its unlock form instead of the trade form.
            m_btnShangHuiDisable.Click += delegate(object s, EventArgs e)
            {
                Game.FrmUnlockTrade.SelfShow();
            };

            m_lockShangHuiImg = new CImage(this);
            m_lockShangHuiImg.Image = FContent.LoadImage(FContent.PATH_UI + "基地/Lock.png");
            // The position is relative to the locked button because the icon is its child. For
            // example, a 40-pixel-wide icon lands at x = 150 - 40 - 12 = 98, y = 250.
            ProgressBarExtend.SetXY(m_lockShangHuiImg, 150 - m_lockShangHuiImg.Image.Width - 12, 250);
            m_btnShangHuiDisable.AddChild(m_lockShangHuiImg);

            m_btnShenDian = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "基地/神殿.png"));
            m_btnShenDian.IsPressScale = false;
            m_btnShenDian.Bounds = new Rect(70, 60, 300, 320);
            m_btnShenDian.Click += delegate(object s, EventArgs e)
            {
                Game.FrmTemple.Show();
            };
            m_btnShenDianDisable = new CButtomZoom2(this, FContent.LoadImage(FContent.PATH_UI + "基地/神殿.png"));
            m_btnShenDianDisable.IsPressScale = false;
            m_btnShenDianDisable.Bounds = new Rect(70, 60, 300, 320);
            m_btnShenDianDisable.Click += delegate(object s, EventArgs e)
            {
                Game.FrmUnlockTemple.SelfShow();
            };
            m_lockShenDianImg = new CImage(this);
            m_lockShenDianImg.Image = FContent.LoadImage(FContent.PATH_UI + "基地/Lock.png");
            ProgressBarExtend.SetXY(m_lockShenDianImg, 148 - m_lockShenDianImg.Image.Width + 3, 283);
            m_btnShenDianDisable.AddChild(m_lockShenDianImg);

            m_btnFriend = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "基地/好友.png"));
            m_btnFriend.IsPressScale = false;
            m_btnFriend.Bounds = new Rect(140, 112, 120, 200);
            m_btnFriend.Click += delegate(object s, EventArgs e)
            {
                Game.FrmFriends.Show();
                // Showing the friends form counts as seeing the pending friend news, so the badge
                // goes away.
                showFriendHint = false;
            };

            m_btnFengShen = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "基地/封神之阶.png"));
            m_btnFengShen.IsPressScale = false;
            m_btnFengShen.Bounds = new Rect(140, 112, 190, 200);
            m_btnFengShen.Click += delegate(object s, EventArgs e)
            {
                Game.FrmFengShen.ShowDialog();
             };

            m_btnFengShenDisable = new CButtomZoom2(this, FContent.LoadImage(FContent.PATH_UI + "基地/封神之阶.png"));
            m_btnFengShenDisable.IsPressScale = false;
            m_btnFengShenDisable.Bounds = new Rect(140, 112, 190, 200);
            m_btnFengShenDisable.Click += delegate(object s, EventArgs e)
            {
                // The locked FS building floats the unlock condition text taken from the FS menu
                // template.
                FrmMessage.Float(Templates.GetMenuTemplate((int)MenuTypes.FS).UnlockCondition);
            };
            m_lockFengShenImg = new CImage(this);
            m_lockFengShenImg.Image = FContent.LoadImage(FContent.PATH_UI + "基地/Lock.png");
            ProgressBarExtend.SetXY(m_lockFengShenImg, 85, 238);
            m_btnFengShenDisable.AddChild(m_lockFengShenImg);

            m_btnTradeTroop = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "基地/贸易队.png"));
            m_btnTradeTroop.IsPressScale = false;
            m_btnTradeTroop.Bounds = new Rect(160, 100, 150, 180);
            m_btnTradeTroop.Click += delegate(object s, EventArgs e)
            {
                Game.FrmTradeTroop.Show();
            };

            m_btnTradeTroopDisable = new CButtomZoom2(this, FContent.LoadImage(FContent.PATH_UI + "基地/贸易队.png"));
            m_btnTradeTroopDisable.IsPressScale = false;
            m_btnTradeTroopDisable.Bounds = new Rect(160, 100, 150, 180);
            m_btnTradeTroopDisable.Click += delegate(object s, EventArgs e)
            {
                FrmMessage.Float(Templates.GetMenuTemplate((int)MenuTypes.TradeTroop).UnlockCondition);
            };
            m_lockTradeTroop = new CImage(this);
            m_lockTradeTroop.Image = FContent.LoadImage(FContent.PATH_UI + "基地/Lock.png");
            ProgressBarExtend.SetXY(m_lockTradeTroop, 85, 220);
            m_btnTradeTroopDisable.AddChild(m_lockTradeTroop);

            m_btnQuest = new CButtomZoom2(this, FContent.LoadImage(FContent.PATH_UI + "基地/成就-1.png"));
            m_btnQuest.Bounds = new Rect(129, 74, 156, 220);
            m_btnQuest.IsPressScale = false;
            m_btnQuest.Click += delegate(object s, EventArgs e)
            {
                // Set before ShowDialog so the quest form knows it was opened from the base.
                Game.FrmQuest.ReturnToWhere = Quest.ReturnWhere.MyBase;
                Game.FrmQuest.ShowDialog(); 
            };

            m_scrollPanel = new CDataListView(this);
            // Always one item: the entire map, drawn by DrawItem.
            m_scrollPanel.GetDataLength = delegate() { return 1; };
            m_scrollPanel.EnableYScroll = false;
            m_scrollPanel.EnableXScroll = true;
            // The content is 1387 wide, while the drawn and input area is the logical screen
            // width. The difference between the two is the horizontal distance the map can scroll.
            m_scrollPanel.DataSize = new Vector2(1387, m_imgBackground.Height);

            m_scrollPanel.InputSize = m_scrollPanel.DrawSize = new Vector2(Game.LOGIC_WIDTH, m_imgBackground.Height);
            m_scrollPanel.DrawData = DrawItem;
            m_scrollPanel.EnableAnimation = true;

            m_scrollPanel.ScrollTriggerDistance = 25;
            m_scrollPanel.SpeedTimes = 10;
            m_scrollPanel.ScrollSpeed = 2.0f;
            m_scrollPanel.ScrollSpeedx2 = 6.0f;

            m_scrollPanel.MAX_OVER_X = 30;

            // A click or press on the panel resets FInput.handleObject to null.
            m_scrollPanel.Click += delegate(object s, DataListViewEventArgs e)
            {
                FInput.handleObject = null;
            };

            m_scrollPanel.Down += delegate(object s, DataListViewEventArgs e)
            {
                FInput.handleObject = null;
            };

            // Records the new offset for OnShowed. It also takes every working button and the
            // quest button out of their pressed state, so dragging the map that started on a
            // building does not leave it held down or trigger it.
            m_scrollPanel.Moved += delegate(object s, EventArgs e)
            {
                curPnlOffsetX = m_scrollPanel.OffsetX;
                m_btnShenDian.LeavePressedState();
                m_btnPaiHangBang.LeavePressedState();
                m_btnShangHui.LeavePressedState();
                m_btnLianJin.LeavePressedState();
                m_btnFriend.LeavePressedState();
                m_btnFengShen.LeavePressedState();
                m_btnQuest.LeavePressedState();
                m_btnTradeTroop.LeavePressedState();
            };

            // Centres the form vertically. For example, a logical height of 800 and a 640-high
            // background give Y = 80.
            Y = (Game.LOGIC_HEIGHT - m_imgBackground.Height) / 2f;

            // Both friend results set the badge through the handlers below. Nothing in this class
            // unsubscribes them.
            GameCenter.Controller.Friend.GetGiftResult += new EventHandler<Adventure.Client.Logic.Controller.Friend.GetGiftResultEventArgs>(Friend_GetGiftResult);
            GameCenter.Controller.Friend.InviteFriendsByOtherResult += new EventHandler<Adventure.Client.Logic.Controller.Friend.InviteFriendsByOtherEventArgs>(Friend_InviteFriendsByOtherResult);
        }

        /// <summary>
        /// Flags the friend badge only if the friends form is not already open, since the player
        /// would see the news there.
        /// </summary>
        void Friend_InviteFriendsByOtherResult(object sender, Adventure.Client.Logic.Controller.Friend.InviteFriendsByOtherEventArgs e)
        {
            if (!Game.FrmFriends.IsVisable)
            {
                showFriendHint = true;
            }
        }

        void Friend_GetGiftResult(object sender, Adventure.Client.Logic.Controller.Friend.GetGiftResultEventArgs e)
        {
            if (!Game.FrmFriends.IsVisable)
            {
                showFriendHint = true;
            }
        }

        /// <summary>
        /// Ticks the scroll panel and every button; the alchemy button is ticked only for
        /// IsSuperMan players. After that it syncs the locked state of the four unlockable
        /// buildings.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            m_scrollPanel.Update(milliseconds);
            m_btnShenDian.Update(milliseconds);
            m_btnShenDianDisable.Update(milliseconds);
            m_btnPaiHangBang.Update(milliseconds);
            m_btnShangHui.Update(milliseconds);
            m_btnShangHuiDisable.Update(milliseconds);
            if (GameCenter.Controller.Model.Player.IsSuperMan)
            {
                m_btnLianJin.Update(milliseconds);
            }
            m_btnFriend.Update(milliseconds);
            m_btnFengShen.Update(milliseconds);
            m_btnFengShenDisable.Update(milliseconds);
            m_btnQuest.Update(milliseconds);
            m_btnTradeTroop.Update(milliseconds);
            m_btnTradeTroopDisable.Update(milliseconds);

            // For each unlockable building, an open menu shows and enables the working button and
            // hides the locked copy and its lock icon. Otherwise the reverse holds, so exactly one
            // copy responds to input at a time.
            if (GameCenter.Controller.Player.IsOpenMenu(MenuTypes.TradeHouse))
            {
                m_btnShangHui.IsVisval = m_btnShangHui.IsEnable = true;
                m_lockShangHuiImg.IsVisval = m_btnShangHuiDisable.IsVisval = m_btnShangHuiDisable.IsEnable = false;
            }
            else
            {
                m_btnShangHui.IsVisval = m_btnShangHui.IsEnable = false;
                m_lockShangHuiImg.IsVisval = m_btnShangHuiDisable.IsVisval = m_btnShangHuiDisable.IsEnable = true;
            }

            if (GameCenter.Controller.Player.IsOpenMenu(MenuTypes.Temple))
            {
                m_btnShenDian.IsVisval = m_btnShenDian.IsEnable = true;
                m_lockShenDianImg.IsVisval = m_btnShenDianDisable.IsVisval = m_btnShenDianDisable.IsEnable = false;
            }
            else
            {
                m_btnShenDian.IsVisval = m_btnShenDian.IsEnable = false;
                m_lockShenDianImg.IsVisval = m_btnShenDianDisable.IsVisval = m_btnShenDianDisable.IsEnable = true;
            }

            if (GameCenter.Controller.Player.IsOpenMenu(MenuTypes.FS))
            {
                m_btnFengShen.IsVisval = m_btnFengShen.IsEnable = true;
                m_btnFengShenDisable.IsVisval = m_btnFengShenDisable.IsEnable = m_lockFengShenImg.IsVisval = false;
            }
            else
            {
                m_btnFengShen.IsVisval = m_btnFengShen.IsEnable = false;
                m_btnFengShenDisable.IsVisval = m_btnFengShenDisable.IsEnable = m_lockFengShenImg.IsVisval = true;
            }

            if (GameCenter.Controller.Player.IsOpenMenu(MenuTypes.TradeTroop))
            {
                m_btnTradeTroop.IsVisval = m_btnTradeTroop.IsEnable = true;
                m_btnTradeTroopDisable.IsVisval = m_btnTradeTroopDisable.IsEnable = m_lockTradeTroop.IsVisval = false;
            }
            else
            {
                m_btnTradeTroop.IsVisval = m_btnTradeTroop.IsEnable = false;
                m_btnTradeTroopDisable.IsVisval = m_btnTradeTroopDisable.IsEnable = m_lockTradeTroop.IsVisval = true;
            }
        }

        /// <summary>
        /// All drawing goes through the scroll panel, which calls DrawItem with the item's
        /// on-screen origin.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            m_scrollPanel.Draw(g);
        }

        /// <summary>
        /// x and y are the item origin passed in by the scroll panel. The background is drawn 30
        /// pixels left of it, and each button is placed at its map coordinate plus x - 30. Form X
        /// and Y are subtracted because button positions are relative to the form. For example,
        /// with x = 0 and X = 0, the temple lands at X = 363 - 30 = 333.
        /// </summary>
        private void DrawItem(FGraphics g, float x, float y, int index)
        {
            g.Draw(m_imgBackground, (x - 30), y);

            // The working and locked copies always share one position, so switching between them
            // on unlock does not move the building.
            m_btnShenDianDisable.X = m_btnShenDian.X = x + 363 - 30 - X;
            m_btnShenDianDisable.Y = m_btnShenDian.Y = y + 264 - Y;

            m_btnPaiHangBang.X = x + 103 - 30 - X - 23 + 10;
            m_btnPaiHangBang.Y = y + 493 - Y - 40 - 12;

            m_btnShangHuiDisable.X = m_btnShangHui.X = x + 660 - X - 30;
            m_btnShangHuiDisable.Y = m_btnShangHui.Y = y + 420 - Y;

            m_btnLianJin.X = x + 1000 - X - 30;
            m_btnLianJin.Y = y + 270 - Y;

             m_btnFriend.X = x + 620 - X - 30;
            m_btnFriend.Y = y + 180 - Y;

            m_btnFengShen.X = m_btnFengShenDisable.X = x + 312 - X - 30;
            m_btnFengShen.Y = m_btnFengShenDisable.Y = y + 612 - Y + 18;

            m_btnTradeTroop.X = m_btnTradeTroopDisable.X = x + 650 - X - 30;
            m_btnTradeTroop.Y = m_btnTradeTroopDisable.Y = y + 670 - Y + 18;

            m_btnShenDian.Draw(g);
            m_btnShenDianDisable.Draw(g);

            m_btnPaiHangBang.Draw(g);
            m_btnShangHui.Draw(g);
            m_btnShangHuiDisable.Draw(g);
            if (GameCenter.Controller.Model.Player.IsSuperMan)
            {
                m_btnLianJin.Draw(g);
            }
            m_btnFriend.Draw(g);
            m_btnFengShen.Draw(g);
            m_btnFengShenDisable.Draw(g);
            m_btnTradeTroop.Draw(g);
            m_btnTradeTroopDisable.Draw(g);


            // Positioned and drawn after the other buildings, so it sits on top of them.
            m_btnQuest.X = x + 970 - X - 30 - 10;
            m_btnQuest.Y = y + 680 - Y - 12;
            m_btnQuest.Draw(g);


            // Adding X and Y turns the form-relative button position back into drawing
            // coordinates. The badge is then drawn 246 and 248 pixels further right and down.
            if (showFriendHint)
            {
                g.Draw(imgHint, X + m_btnFriend.X + 246, Y + m_btnFriend.Y + 248);
            }

            // The quest badge depends on the quest form's CanGet result, checked on every draw.
            if (Game.FrmQuest.CanGet())
            {
                g.Draw(imgHint, X + m_btnQuest.X + 246, Y + m_btnQuest.Y + 248);
            }

            // The FS badge shows, only if FS was open when the form was shown, while the rank
            // reward has not been collected or a defence reward can be claimed.
            if (isOpenFS)
            {
                if (!GameCenter.Controller.Model.FSPlayer.IsGetRankReward || GameCenter.Controller.FS.CanGetDefenceReward())
                {
                    g.Draw(imgHint, X + m_btnFengShen.X + 260, Y + m_btnFengShen.Y + 247);
                }
            }
        }
    }
}
