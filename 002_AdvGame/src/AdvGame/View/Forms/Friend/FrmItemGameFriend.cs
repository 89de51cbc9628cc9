/*
 * Draws and drives one friend row on the main friends form, reading the friend straight from the
 * model's GameFriends by the index stored in Tag. The form sets ox and oy to the row's screen
 * position. For an in-range row, OnDraw and OnUpdate temporarily move X and Y to match that
 * position, so the inherited button logic sees the row where it is drawn, and then restore them.
 * Per-index copies of the row, of the form's receive and give present buttons, and of the icon
 * sprites are cached and reused. Clicking a row runs the base click and then queries that friend's
 * details.
 */
namespace AdvGame.View.Forms.Friend
{
    using AdvGame;
    using AdvGame.FScene;
    using AdvGame.FScene.Content;
    using AdvGame.FScene.Graphics;
    using AdvGame.View.Components;
    using Adventure.Client.Entity.Friends;
    using DogSE.Library.Time;
    using DogSE.Library.Util;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class FrmItemGameFriend : CButtonZoom
    {
        /// <summary>
        /// Screen position of the row, set from outside. X and Y are recomputed from it, minus the
        /// parent's position, during draw and update.
        /// </summary>
        public float ox;
        public float oy;
        /// <summary>
        /// Maps row index to copy; copies are created on first request and kept.
        /// </summary>
        private Dictionary<int, CButtonZoom> copyItems2 = new Dictionary<int, CButtonZoom>();

        public FrmItemGameFriend(FrmFriends parent) : base(parent, FContent.LoadImage("ui/好友/FriendBar.png"), null, 0, 0, 0)
        {
        }

        public override CButtonZoom GetCopyButton(int index)
        {
            if (!this.copyItems2.ContainsKey(index))
            {
                // Each copy stores its index in Tag, which draw, update and FireClick use to find
                // its friend.
                FrmItemGameFriend node = new FrmItemGameFriend(base.Parent as FrmFriends);
                node.X = base.X;
                node.Y = base.Y;
                node.IsPressScale = false;
                node.Tag = index;
                node.CopyClick(this);
                this.copyItems2[index] = node;
            }
            return this.copyItems2[index];
        }

        protected override void OnDraw(FGraphics g)
        {
            // X and Y are saved and replaced so the scale rectangle and base.OnDraw use the row's
            // screen position, with 10 pixels added to Y.
            float x = this.X;
            float num2 = this.Y;
            this.X = this.ox - base.Parent.X;
            this.Y = this.oy - base.Parent.Y + 10f;
            float scale = g.Scale;
            Rect? reference = g.ScaleReference;
            g.Scale = this.CurrentScale;
            g.ScaleReference = new Rect?(new Rect(base.Parent.X + this.X, base.Parent.Y + this.Y, (float) this.m_normal.Width, (float) this.m_normal.Height));
            // a and b are absolute screen coordinates, shifted by half the scale shrink so the
            // content scales about the row's centre.
            float a = this.ox + (g.ScaleReference.Value.width * (1f - g.Scale)) / 2f;
            float b = this.oy + (g.ScaleReference.Value.height * (1f - g.Scale)) / 2f;
            int index = (int) base.Tag;
            // A row whose index is at or past the friend count draws nothing.
            if ((index >= 0) && (index < GameCenter.Controller.Model.Player.Friend.GameFriends.Count))
            {
                FriendNode node = GameCenter.Controller.Model.Player.Friend.GameFriends[index];
                g.Draw(FrmFriends.imgYellowLight, a + 16f, b + 20f, 0);
                g.Scale = scale;
                g.ScaleReference = reference;
                base.OnDraw(g);
                g.Scale = this.CurrentScale;
                g.ScaleReference = new Rect?(new Rect(base.Parent.X + this.X, base.Parent.Y + this.Y, (float) this.m_normal.Width, (float) this.m_normal.Height));
                // Only friends with From 0 get an icon sprite, cached in FrmFriends.sprites by row
                // index.
                if (node.From == 0)
                {
                    if (!FrmFriends.sprites.ContainsKey(index))
                    {
                        FrmFriends.sprites[index] = FSprite.CreateSpriteByID(node.Player.IconId, base.Parent);
                    }
                    FSprite sprite = FrmFriends.sprites[index];
                    // The sprite draws relative to the parent, so the parent's position is
                    // subtracted from a and b.
                    sprite.X = (a - base.Parent.X) + 66f;
                    sprite.Y = (b - base.Parent.Y) + 100f;
                    sprite.Draw(g);
                }
                g.Text(node.Player.PlayerName, a + 130f, b + 32f, new Color?(new Color(0.3137255f, 0.2509804f, 0.13333334f)), null, 0.0, null, 110, null);
                g.Text(Lang.TransFormat("战力 {0}", new object[] { node.Player.Hp }), a + 130f, b + 72f, new Color?(new Color(0.3137255f, 0.2509804f, 0.13333334f)), null, 0.0, null, 110, null);
                // Online when IsOnline is set or the last login is under an hour before
                // OneServer.NowTime; the text is then drawn green.
                bool flag = node.Player.IsOnline || ((OneServer.NowTime - node.Player.LastLoginTime).TotalHours < 1.0);
                g.Text(Lang.TransFormat(flag ? "在线" : (base.Parent as FrmFriends).GetLastLoginTimeString(node.Player.LastLoginTime), new object[0]), a + 130f, b + 111f, new Color?(flag ? new Color(0.23921569f, 0.627451f, 0.003921569f) : new Color(0.3137255f, 0.2509804f, 0.13333334f)), null, 0.0, null, 110, null);
                g.CenterText(Lang.TransFormat("LV {0}", new object[] { node.Player.Level }), a + 66f, b + 125f, new Color?(new Color(0.99607843f, 0.827451f, 0.3137255f)), null, 0.0, null, 110, null);
                // Each row gets its own copy of the form's shared receive and give buttons,
                // enabled from today's gift state. Receive is enabled when CanGetGiftToday is
                // true, and give while IsSendGiftToday is false.
                CButtonZoom copyButton = FrmFriends.btnReceivePresentNormal.GetCopyButton(index);
                copyButton.IsEnable = node.CanGetGiftToday;
                copyButton.X = (a - base.Parent.X) + 386f;
                copyButton.Y = (b - base.Parent.Y) + 42f;
                copyButton.Draw(g);
                CButtonZoom zoom2 = FrmFriends.btnGivePresentNormal.GetCopyButton(index);
                zoom2.IsEnable = !node.IsSendGiftToday;
                zoom2.X = (a - base.Parent.X) + 506f;
                zoom2.Y = (b - base.Parent.Y) + 35f;
                zoom2.Draw(g);
                // A new friend shows a badge in place of the heart and intimacy number.
                if (node.IsNew)
                {
                    g.Draw(FrmFriends.imgnew, a - 3f, b - 3f, 0);
                }
                else
                {
                    g.Draw(FrmFriends.imgheart, a + 1f, b + 5f, 0);
                    g.CenterText(node.Player.Intimacy.ToString(), (base.Parent.X + a) + 1f + (FrmFriends.imgheart.Width / 2), ((base.Parent.Y + b) + 5f + (FrmFriends.imgheart.Height / 2)) - 9f, null, null, 0.0, null, 110, null);
                }
                g.Scale = scale;
                g.ScaleReference = reference;
                this.X = x;
                this.Y = num2;
            }
        }

        /// <summary>
        /// Runs the base click first, then asks the controller about the friend at this row's index
        /// if that index is still within the list.
        /// </summary>
        public override void FireClick()
        {
            base.FireClick();
            int index = (int) base.Tag;
            if ((index >= 0) && (index < GameCenter.Controller.Model.Player.Friend.GameFriends.Count))
            {
                GameCenter.Controller.Friend.QueryFriendInfo(GameCenter.Controller.Model.Player.Friend.GameFriends[index].Player.PlayerId);
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Button copies and the sprite are positioned from ox and oy with the parent's
            // position removed, matching where OnDraw places them.
            float ox = this.ox;
            float oy = this.oy;
            float x = this.X;
            float y = this.Y;
            this.X = ox - base.Parent.X;
            this.Y = (oy - base.Parent.Y) + 10f;
            int index = (int) base.Tag;
            if ((index >= 0) && (index < GameCenter.Controller.Model.Player.Friend.GameFriends.Count))
            {
                FriendNode node = GameCenter.Controller.Model.Player.Friend.GameFriends[index];
                CButtonZoom copyButton = FrmFriends.btnReceivePresentNormal.GetCopyButton(index);
                copyButton.IsDisenableCanClock = true;
                copyButton.IsEnable = node.CanGetGiftToday;
                copyButton.X = (ox - base.Parent.X) + 386f;
                copyButton.Y = (oy - base.Parent.Y) + 35f;
                copyButton.Update(milliseconds);
                CButtonZoom zoom2 = FrmFriends.btnGivePresentNormal.GetCopyButton(index);
                zoom2.IsDisenableCanClock = true;
                zoom2.IsEnable = !node.IsSendGiftToday;
                zoom2.X = (ox - base.Parent.X) + 506f;
                zoom2.Y = (oy - base.Parent.Y) + 35f;
                zoom2.Update(milliseconds);
                if (node.From == 0)
                {
                    if (!FrmFriends.sprites.ContainsKey(index))
                    {
                        FrmFriends.sprites[index] = FSprite.CreateSpriteByID(node.Player.IconId, base.Parent);
                    }
                    FSprite sprite = FrmFriends.sprites[index];
                    sprite.X = (ox - base.Parent.X) + 66f;
                    sprite.Y = (oy - base.Parent.Y) + 100f;
                    sprite.Update(milliseconds);
                }
            }
            else
            {
                // An out-of-range row skips base.OnUpdate.
                return;
            }
            // base.OnUpdate runs with X and Y at the row's screen-based position, so its input
            // checks match the drawn row; the saved values are restored afterward.
            base.OnUpdate(milliseconds);
            this.X = x;
            this.Y = y;
        }
    }
}
