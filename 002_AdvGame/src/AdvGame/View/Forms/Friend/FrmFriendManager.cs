/*
 * Shows a full-screen page where the player's game friends are listed two per row in a
 * CDataListView, ordered by one of three checkboxes that behave as a radio group, and can be
 * ticked and removed in bulk. Sort copies the model's GameFriends into datas in the chosen order.
 * The list's draw and update delegates then bind slot i to datas[i] through a per-index
 * FrmFriendManagerNode copy that friendNode caches. Selection lives in those copies. OnUpdate
 * re-sorts whenever the model's friend count no longer matches datas. OnShowed checks btnTime,
 * whose handler is what calls Sort(0).
 */
namespace AdvGame.View.Forms.Friend
{
    using AdvGame;
    using AdvGame.FScene;
    using AdvGame.FScene.Content;
    using AdvGame.FScene.Graphics;
    using AdvGame.RichText;
    using AdvGame.View.Components;
    using Adventure.Client.Entity.Friends;
    using DogSE.Library.Util;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Holds the ordered friend snapshot, the template row node whose copies render each slot, and
    /// the last sort mode so a model change can be re-sorted the same way.
    /// </summary>
    internal class FrmFriendManager : FrmBase
    {
        private FImage imgBackground = FContent.LoadImage("ui/好友/PanelBG.png");
        private FImage imgItemBackground = FContent.LoadImage("ui/好友/heropanel.png");
        private FImage imgShadow = FContent.LoadImage("ui/好友/shadow2.png");
        private FImage imgInternalBackground = FContent.LoadImage("ui/好友/green panel.png");
        private FImage imgHeart = FContent.LoadImage("ui/好友/heart.png");
        private FImage imgDisposeApplicationBar = FContent.LoadImage("ui/好友/DisposeApplicationBar.png");
        private FImage imgRemove = FContent.LoadImage("ui/好友/DeletButton.png");
        private FImage imgTitle = FContent.LoadImage("ui/好友/好友管理.png");
        private FImage imgReturn = FContent.LoadImage("ui/好友/BackButton.png");
        private FImage imgCheckBoxBackground = FContent.LoadImage("ui/好友/small.png");
        private FImage imgCheckBoxGou = FContent.LoadImage("ui/好友/打开.png");
        private FImage imgDelete = FContent.LoadImage("ui/好友/DeletButton.png");
        private Color m_colText = new Color(0.3137255f, 0.2509804f, 0.13333334f);
        private CButtonZoom btnReturn;
        private CButtonZoom btnDelete;
        private CCheckBox btnTime;
        private CCheckBox btnPowser;
        private CCheckBox btnFriend;
        private CDataListView dataList;
        private RichTextBlock2 txtSelected;
        private FrmFriendManagerNode friendNode;
        /// <summary>
        /// GameFriends in display order. It is null until the first Sort, and GetDataLength reports
        /// that as zero rows.
        /// </summary>
        private List<FriendNode> datas;
        /// <summary>
        /// 0 orders by LastLoginTime, 1 by Hp, and any other value by Intimacy. OnUpdate passes it
        /// back to Sort to repeat the same order.
        /// </summary>
        private int m_lastSort;

        public FrmFriendManager(Game game) : base(game)
        {
            this.btnReturn = new CButtonZoom(this, this.imgReturn, null, 0, 0x56, ((int)AdvGame.Game.LOGIC_HEIGHT) - 0xbd);
            // Returns to the main friends form.
            this.btnReturn.Click += (s, e) => base.Game.FrmFriends.Show();
            this.btnDelete = new CButtonZoom(this, this.imgDelete, null, 0, 0x1c8, ((int)AdvGame.Game.LOGIC_HEIGHT) - 0xad);
            // Removes every ticked friend: each selected copy is unticked and its bound player's
            // id goes to RemoveFriends, one call per friend. node.Friend is whatever DrawData or
            // UpdataData last bound to that slot. datas is not rebuilt here; OnUpdate re-sorts
            // once the model's GameFriends count differs from datas.Count.
            this.btnDelete.Click += delegate (object s, EventArgs e)
            {
                foreach (FrmFriendManagerNode node in from X in this.friendNode.AllCopyItesm()
                    where X.IsSelected
                    select X)
                {
                    node.IsSelected = false;
                    GameCenter.Controller.Friend.RemoveFriends(node.Friend.Player.PlayerId);
                }
            };
            // The three sort checkboxes sit on one row at LOGIC_HEIGHT - 304, at x 42, 274 and
            // 503.
            this.btnTime = new CCheckBox(this, this.imgCheckBoxBackground, this.imgCheckBoxGou);
            this.btnTime.X = 42f;
            this.btnTime.Y = AdvGame.Game.LOGIC_HEIGHT - 304f;
            this.btnPowser = new CCheckBox(this, this.imgCheckBoxBackground, this.imgCheckBoxGou);
            this.btnPowser.X = 274f;
            this.btnPowser.Y = AdvGame.Game.LOGIC_HEIGHT - 304f;
            this.btnFriend = new CCheckBox(this, this.imgCheckBoxBackground, this.imgCheckBoxGou);
            this.btnFriend.X = 503f;
            this.btnFriend.Y = AdvGame.Game.LOGIC_HEIGHT - 304f;
            this.txtSelected = new RichTextBlock2(this, null, 300);
            this.txtSelected.X = 42f;
            this.txtSelected.Y = AdvGame.Game.LOGIC_HEIGHT - 234f;
            // Only a check acts. It unticks the other two, disables itself while re-enabling the
            // others, and sorts. An event carrying false does nothing.
            this.btnTime.OnCheckedChange += delegate (bool e)
            {
                if (e)
                {
                    this.btnPowser.IsChecked = false;
                    this.btnFriend.IsChecked = false;
                    this.btnTime.IsEnable = false;
                    this.btnPowser.IsEnable = true;
                    this.btnFriend.IsEnable = true;
                    this.Sort(0);
                }
            };
            this.btnPowser.OnCheckedChange += delegate (bool e)
            {
                if (e)
                {
                    this.btnTime.IsChecked = false;
                    this.btnFriend.IsChecked = false;
                    this.btnTime.IsEnable = true;
                    this.btnPowser.IsEnable = false;
                    this.btnFriend.IsEnable = true;
                    this.Sort(1);
                }
            };
            this.btnFriend.OnCheckedChange += delegate (bool e)
            {
                if (e)
                {
                    this.btnTime.IsChecked = false;
                    this.btnPowser.IsChecked = false;
                    this.btnTime.IsEnable = true;
                    this.btnPowser.IsEnable = true;
                    this.btnFriend.IsEnable = false;
                    this.Sort(2);
                }
            };
            // Rows are 327 by 137 and laid out two per line, starting at (44, 201).
            this.dataList = new CDataListView(this);
            this.dataList.X = 44f;
            this.dataList.Y = 201f;
            this.dataList.ColumnShowCount = 2;
            this.dataList.DataSize = new Vector2(327f, 137f);
            // Here the height is LOGIC_HEIGHT - 502; OnUpdate resets it every frame to
            // LOGIC_HEIGHT - 540.
            this.dataList.InputSize = this.dataList.DrawSize = new Vector2(AdvGame.Game.LOGIC_WIDTH, ((AdvGame.Game.LOGIC_HEIGHT - 184f) - 312f) - 6f);
            // Slot i gets its own cached node copy, rebound to datas[i] on every frame, so after a
            // re-sort the same copy shows a different friend. px and py are screen positions. The
            // node adds Parent.X and Parent.Y when drawing, so base.X and base.Y are taken off
            // here.
            this.dataList.DrawData = delegate (FGraphics g, float px, float py, int i)
            {
                if ((i >= 0) && (i < this.datas.Count))
                {
                    FrmFriendManagerNode copyButton = this.friendNode.GetCopyButton(i);
                    copyButton.Friend = this.datas[i];
                    copyButton.X = px - base.X;
                    copyButton.Y = py - base.Y;
                    copyButton.Draw(g);
                }
            };
            // Binds the same copy, friend and position as DrawData, so clicks and ticks land on
            // the row that was drawn.
            this.dataList.UpdataData = (i, timer, px, py) => {
                if ((i >= 0) && (i < this.datas.Count))
                {
                    FrmFriendManagerNode copyButton = this.friendNode.GetCopyButton(i);
                    copyButton.Friend = this.datas[i];
                    copyButton.X = px - base.X;
                    copyButton.Y = py - base.Y;
                    copyButton.Update(timer);
                }
            };
            this.dataList.GetDataLength = () => (this.datas == null) ? 0 : this.datas.Count;
            // The delegates above read friendNode only when the list invokes them, so creating it
            // last works as long as no draw or update runs during construction.
            this.friendNode = new FrmFriendManagerNode(this);
        }

        private void Sort(int mode)
        {
            this.m_lastSort = mode;
            // Checks belong to row slots, so they are cleared before the rows take a new order.
            foreach (FrmFriendManagerNode node in this.friendNode.AllCopyItesm())
            {
                node.IsSelected = false;
            }
            // OrderBy sorts ascending and keeps model order for ties: Hp values 500, 120, 300
            // become 120, 300, 500. Mode 0 therefore puts the oldest login first.
            if (mode == 0)
            {
                this.datas = (from X in GameCenter.Controller.Model.Player.Friend.GameFriends
                    orderby X.Player.LastLoginTime.Ticks
                    select X).ToList<FriendNode>();
            }
            else if (mode == 1)
            {
                this.datas = (from X in GameCenter.Controller.Model.Player.Friend.GameFriends
                    orderby X.Player.Hp
                    select X).ToList<FriendNode>();
            }
            else
            {
                this.datas = (from X in GameCenter.Controller.Model.Player.Friend.GameFriends
                    orderby X.Player.Intimacy
                    select X).ToList<FriendNode>();
            }
        }

        /// <summary>
        /// Background panels are drawn first, then controls and the list, then the shadow over the
        /// list's lower edge, and the three sort labels last so they sit on top.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            g.Draw(this.imgDisposeApplicationBar, base.X + 402f, base.Y + 103f, 0);
            g.ScaleYDraw(this.imgBackground, 8f, 150f, 350, 300, (((int) AdvGame.Game.LOGIC_HEIGHT) - 150) - 0x68, 0, null);
            // Centres the title in a 340 by 66 box at (402, 99). With integer division, a
            // 200-pixel-wide title gets an x offset of 70.
            g.Draw(this.imgTitle, base.X + 402f + ((340 - this.imgTitle.Width) / 2), base.Y + 99f + ((66 - this.imgTitle.Height) / 2), 0);
            g.ScaleYDraw(this.imgInternalBackground, base.X + 28f, base.Y + 180f, 70, 100, (((int) AdvGame.Game.LOGIC_HEIGHT) - 180) - 0x144, 0, null);
            this.btnTime.Draw(g);
            this.btnPowser.Draw(g);
            this.btnFriend.Draw(g);
            this.btnDelete.Draw(g);
            this.btnReturn.Draw(g);
            this.txtSelected.Draw(g);
            this.dataList.Draw(g);
            // The shadow's bottom edge sits at LOGIC_HEIGHT - 0x153 (339), the same bottom limit
            // used by the list height and by the node click test.
            g.Draw(this.imgShadow, 38f, (float)((((int) AdvGame.Game.LOGIC_HEIGHT) - 0x153) - this.imgShadow.Height), 300);
            // Each label sits to the right of its checkbox, on the row at LOGIC_HEIGHT - 291.
            g.Text(Lang.Trans("时间排序"), base.X + 105f, (base.Y + ((int) AdvGame.Game.LOGIC_HEIGHT)) - 291f, new Color?(this.m_colText), null, 0.0, null, 110, null);
            g.Text(Lang.Trans("战力排序"), base.X + 331f, (base.Y + ((int) AdvGame.Game.LOGIC_HEIGHT)) - 291f, new Color?(this.m_colText), null, 0.0, null, 110, null);
            g.Text(Lang.Trans("好友度排序"), base.X + 561f, (base.Y + ((int) AdvGame.Game.LOGIC_HEIGHT)) - 291f, new Color?(this.m_colText), null, 0.0, null, 110, null);
        }

        protected override void OnShowed()
        {
            // This makes time order the default each time the form is shown; btnTime's
            // OnCheckedChange handler is what calls Sort(0).
            this.btnTime.IsChecked = true;
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Only a change in count triggers a re-sort. A friend whose Hp or Intimacy changes
            // keeps its place until the next sort.
            if ((this.datas != null) && (GameCenter.Controller.Model.Player.Friend.GameFriends.Count != this.datas.Count))
            {
                this.Sort(this.m_lastSort);
            }
            // LOGIC_HEIGHT - 339 - 201 makes the list span exactly from its top at 201 down to the
            // 339-pixel bottom margin shared with the shadow and the node click band.
            this.dataList.InputSize = this.dataList.DrawSize = new Vector2(AdvGame.Game.LOGIC_WIDTH, (AdvGame.Game.LOGIC_HEIGHT - 339f) - 201f);
            // The selected count comes from all cached copies; Sort clears their checks whenever
            // the list changes.
            this.txtSelected.Text = Lang.TransFormat("<c r=80 g=64 b=34>当前好友数量:</c> <c r=54 g=131 b=30>{0}</c>    <c r=80 g=64 b=34>选中:</c> <c r=54 g=131 b=30>{1}</c>", new object[] { this.datas.Count, this.friendNode.AllCopyItesm().Count<FrmFriendManagerNode>(delegate (FrmFriendManagerNode X) {
                return X.IsSelected;
            }) });
            // Controls update in the order they are drawn, with the list last; the list drives
            // each row copy through UpdataData.
            this.btnTime.Update(milliseconds);
            this.btnPowser.Update(milliseconds);
            this.btnFriend.Update(milliseconds);
            this.btnDelete.Update(milliseconds);
            this.btnReturn.Update(milliseconds);
            this.dataList.Update(milliseconds);
        }

        public override FrmType Type
        {
            get
            {
                return FrmType.FillScreen;
            }
        }

        /// <summary>
        /// Names the image folder that every LoadImage path in this form draws from.
        /// </summary>
        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { "ui/好友" };
            }
        }
    }
}
