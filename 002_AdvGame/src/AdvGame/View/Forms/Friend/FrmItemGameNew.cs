/*
 * Draws and updates one row of the friend-search results as a zoomable button whose Tag is an
 * index into FrmFriends.queryPlayers. During OnUpdate and OnDraw, the row moves from its absolute
 * ox/oy to coordinates relative to Parent, and X and Y are restored afterwards. The player's icon
 * sprite and the per-row invite button live in FrmFriends, keyed by index, and are created on
 * first use. On every frame the row's state (friend, applied to me, denied, pending or not
 * invited) is read again from the player's friend lists.
 */
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Friends;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using DogSE.Library.Time;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Friend
{
    class FrmItemGameNew : CButtonZoom
    {
        /// <summary>
        /// Absolute position of the row; X and Y hold the Parent-relative position only while
        /// OnUpdate or OnDraw runs.
        /// </summary>
        public float ox;
        public float oy;

        /// <summary>
        /// Builds one copy per index and caches it in copyItems2, so later calls for the same row
        /// get the same button object and keep its state. The copy takes this button's position, is
        /// passed this button through CopyClick, has press scaling turned off and gets the index as
        /// its Tag.
        /// </summary>
        public override CButtonZoom GetCopyButton(int index)
        {
            if (!copyItems2.ContainsKey(index))
            {
                FrmItemGameNew copy = new FrmItemGameNew(Parent as FrmFriends);
                copy.X = X;
                copy.Y = Y;
                copy.IsPressScale = false;
                copy.Tag = index;
                copy.CopyClick(this);

                copyItems2[index] = copy;
            }
            return copyItems2[index];
        }

        /// <summary>
        /// Cache behind GetCopyButton, keyed by row index.
        /// </summary>
        private Dictionary<int, CButtonZoom> copyItems2 = new Dictionary<int, CButtonZoom>();
        public FrmItemGameNew(FrmFriends parent)
            : base(parent, FContent.LoadImage("ui/好友/FriendBar.png"), null)
        {

        }



        /// <summary>
        /// Positions the sprite and, when it is shown, the invite button from ox/oy, then runs the
        /// base update with the relative X/Y before putting the saved X/Y back. The +10 on Y
        /// matches the offset used in OnDraw.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            var oldOx = this.ox;
            var oldOy = this.oy;

            var oldX = this.X;
            var oldY = this.Y;

            X = oldOx - Parent.X;
            Y = oldOy - Parent.Y + 10;

            int index = (int)Tag;

            var p = FrmFriends.queryPlayers[index];
            var invite = GameCenter.Controller.Model.Player.Friend.InviteList.FirstOrDefault(o => o.Player.PlayerId == p.PlayerId);

            // The same key is filled here or in OnDraw, whichever runs first, so each row gets one
            // sprite.
            if (!FrmFriends.sprites.ContainsKey(index))
            {
                FrmFriends.sprites[index] = FSprite.CreateSpriteByID(p.IconId, Parent);
            }

            var sprite = FrmFriends.sprites[index];

            sprite.X = oldOx - Parent.X + 66;
            sprite.Y = oldOy - Parent.Y + 100;

            sprite.Update(milliseconds);


            // Only the invite button needs updating while it is shown, that is while the player is
            // not a friend, has not applied and no invite exists; every other state is plain drawing.
            if(invite == null
                && GameCenter.Controller.Model.Player.Friend.GameFriends.FirstOrDefault(o => o.Player.PlayerId == p.PlayerId) == null
                && GameCenter.Controller.Model.Player.Friend.InviteMeList.FirstOrDefault(o => o.Player.PlayerId == p.PlayerId) == null)
            {
                var btn = FrmFriends.btnAcceptButton.GetCopyButton(index);

                btn.IsEnable = true;
                btn.X = oldOx - Parent.X + 460;
                btn.Y = oldOy - Parent.Y + 46;


                btn.Update(milliseconds);
            }

            // The base update runs while X/Y are relative, so it sees the same position the row is
            // drawn at.
            base.OnUpdate(milliseconds);
            X = oldX;
            Y = oldY;
        }

         protected override void OnDraw(FGraphics g)
        {
            float oldX = X;
            float oldY = Y;
            X = ox - Parent.X;
            Y = oy - Parent.Y + 10;

            float oldScale = g.Scale;
            var oldScaleRect = g.ScaleReference;
            g.Scale = CurrentScale;
            g.ScaleReference = new Rect(Parent.X + X, Parent.Y + Y, this.m_normal.Width, m_normal.Height);

            // Moves the content origin so the zoomed content shrinks toward the centre of the
            // reference rect. For example, with width 600 and scale 0.9, tempX = ox + 600 * 0.1 /
            // 2 = ox + 30.
            var tempX = ox + g.ScaleReference.Value.width * (1 - g.Scale) / 2;
            var tempY = oy + g.ScaleReference.Value.height * (1 - g.Scale) / 2;

            var index = (int)Tag;

            // An index beyond the current results draws nothing, but scale, reference rect and
            // position are still restored so later drawing is not affected.
            if (index >= FrmFriends.queryPlayers.Length)
            {
                g.Scale = oldScale;
                g.ScaleReference = oldScaleRect;
                X = oldX;
                Y = oldY;
                return;
            }

            var p = FrmFriends.queryPlayers[index];

            var gameFriend = GameCenter.Controller.Model.Player.Friend.GameFriends.FirstOrDefault(o => o.Player.PlayerId == p.PlayerId);

            g.Draw(FrmFriends.imgYellowLight, tempX + 16, tempY + 20, 0);

            // The base background is drawn at the saved scale; the zoom scale and reference rect
            // are then applied again for the row content.
            g.Scale = oldScale;
            g.ScaleReference = oldScaleRect;

            base.OnDraw(g);

            g.Scale = CurrentScale;
            g.ScaleReference = new Rect(Parent.X + X, Parent.Y + Y, this.m_normal.Width, m_normal.Height);


            if (!FrmFriends.sprites.ContainsKey(index))
            {
                FrmFriends.sprites[index] = FSprite.CreateSpriteByID(p.IconId, Parent);
            }

            var sprite = FrmFriends.sprites[index];

            sprite.X = tempX - Parent.X + 66;
            sprite.Y = tempY - Parent.Y + 100;

            sprite.Draw(g);

            g.Text(p.PlayerName, tempX + 130, tempY + 32, new Color(0.3137254901960784f, 0.25098039215686274f, 0.13333333333333333f));
            g.Text(Lang.TransFormat("战力 {0}", p.Hp), tempX + 130, tempY + 72, new Color(0.3137254901960784f, 0.25098039215686274f, 0.13333333333333333f));


            // Counts as online when flagged online or when the last login was less than an hour
            // ago. A login 59 minutes ago shows the online text; one 61 minutes ago shows the
            // last-login string.
            var isOnline = p.IsOnline || (OneServer.NowTime - p.LastLoginTime).TotalHours < 1;

            g.Text(Lang.TransFormat(isOnline ? "在线" : (Parent as FrmFriends).GetLastLoginTimeString(p.LastLoginTime)), tempX + 130, tempY + 111, isOnline ? new Color(61 / 255.0f, 160 / 255.0f, 1 / 255.0f) : new Color(0.3137254901960784f, 0.25098039215686274f, 0.13333333333333333f));
            g.CenterText(Lang.TransFormat("LV {0}", p.Level), tempX + 66, tempY + 125, new Color(254 / 255.0f, 211 / 255.0f, 80 / 255.0f));


            // Precedence: being a game friend beats an incoming application, which beats this
            // player's own outgoing invite.
            if (gameFriend != null)
            {
                g.Draw(FrmFriends.imgFriendAlreadyIcon, tempX + 470, tempY + 33);
            }
            else if (GameCenter.Controller.Model.Player.Friend.InviteMeList.FirstOrDefault(o => o.Player.PlayerId == p.PlayerId) != null)
            {
                g.AnchorRightText(Lang.Trans("对方已申请"), tempX + 580, tempY + 66, new Color(54 / 255.0f, 131 / 255.0f, 30 / 255.0f));
            }
            else
            {
                var invite = GameCenter.Controller.Model.Player.Friend.InviteList.FirstOrDefault(o => o.Player.PlayerId == p.PlayerId);

                // With no invite the shared button is enabled and clickable; a pending invite (the
                // final else) draws the same button disabled.
                if(invite == null)
                {
                    var btn = FrmFriends.btnAcceptButton.GetCopyButton(index);

                    btn.IsEnable = true;
                    btn.X = tempX - Parent.X + 460;
                    btn.Y = tempY - Parent.Y + 46;

                    btn.Draw(g);
                }
                else if(invite.Status == InviteFriendStatus.Deny)
                {
                    g.AnchorRightText(Lang.Trans("对方已拒绝"), tempX + 580, tempY + 66, new Color(191 / 255.0f, 22 / 255.0f, 9 / 255.0f));
                }
                else if(invite.Status == InviteFriendStatus.Friend)
                {
                    g.Draw(FrmFriends.imgFriendAlreadyIcon, tempX + 470, tempY + 33);
                }
                else
                {
                    var btn = FrmFriends.btnAcceptButton.GetCopyButton(index);

                    btn.IsEnable = false;
                    btn.X = tempX - Parent.X + 460;
                    btn.Y = tempY - Parent.Y + 46;

                    btn.Draw(g);
                }
            }

            // Restores the graphics state and X/Y so that sibling rows and later drawing start
            // from the values they had before.
            g.Scale = oldScale;
            g.ScaleReference = oldScaleRect;
            X = oldX;
            Y = oldY;
        }

         /// <summary>
         /// Runs the base click first, then requests this player's friend info, but only when Tag
         /// is a valid index into the current results.
         /// </summary>
         public override void FireClick()
         {
             base.FireClick();

             var index = (int)Tag;

             if(FrmFriends.queryPlayers != null && index >= 0 && index < FrmFriends.queryPlayers.Length)
             {
                 GameCenter.Controller.Friend.QueryFriendInfo(FrmFriends.queryPlayers[index].PlayerId);
             }
         }
    }
}
