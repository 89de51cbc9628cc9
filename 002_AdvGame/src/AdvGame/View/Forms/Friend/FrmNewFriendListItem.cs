using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.View.Components;
using Adventure.Client;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using AdvGame.FScene;

namespace AdvGame.View.Forms.Friend
{
    /// <summary>
    /// 新的朋友列表条目
    /// </summary>
    class FrmNewFriendListItem : CButtonZoom
    {
        /// <summary>
        /// Per-row copies keyed by row index; each is created once on first request and reused, so
        /// a row keeps its button state across frames.
        /// </summary>
        Dictionary<int, CButtonZoom> copyItems2 = new Dictionary<int, CButtonZoom>();

        public override CButtonZoom GetCopyButton(int index)
        {
            if (!copyItems2.ContainsKey(index))
            {
                // The copy is parented to this item's parent list form, not to this template item.
                FrmNewFriendListItem item = new FrmNewFriendListItem(Parent as FrmNewFriendList);
                item.X = X;
                item.Y = Y;
                item.IsPressScale = false;
                // Tag carries the row index, which OnUpdate, OnDraw and FireClick use to look up
                // the invitation.
                item.Tag = index;

                item.CopyClick(this);

                copyItems2[index] = item;

            }

            return copyItems2[index];
        }

        /// <summary>
        /// Screen position of the row, assigned by the list view before each Update or Draw; X and
        /// Y are derived from it relative to Parent.
        /// </summary>
        public float ox;
        public float oy;
        public FrmNewFriendListItem(FrmNewFriendList parent)
            : base(parent, FContent.LoadImage("ui/好友/FriendBar.png"), null, 0, 0, 0)
        {
        }

        protected override void OnUpdate(int milliseconds)
        {
            float x = ox;
            float y = oy;

            // Position is made parent-relative so hit testing matches the spot where the list view
            // placed the row.
            X = ox - Parent.X;
            Y = oy - Parent.Y;

            int i = (int)Tag;
            // The accept and refuse copies share this row's index, so their Tag selects the same
            // invitation as the row.
            CButtonZoom btnAccept = FrmNewFriendList.btnAcceptButton.GetCopyButton(i);
            btnAccept.X = x - Parent.X + 436; btnAccept.Y = y - Parent.Y + 52;

            btnAccept.Update(milliseconds);

            CButtonZoom btnRefuse = FrmNewFriendList.btnRefuseButton.GetCopyButton(i);
            btnRefuse.X = x - Parent.X + 296;
            btnRefuse.Y = y - Parent.Y + 52;
            btnRefuse.Update(milliseconds);

            // The list can shrink after an accept or refuse while cached rows remain, so indexes
            // past the end are skipped.
            if (i >= GameCenter.Controller.Model.Player.Friend.InviteMeList.Count)
            {
                return;
            }
            var item = GameCenter.Controller.Model.Player.Friend.InviteMeList[i];
            // One avatar sprite per row index, created lazily from the sender's icon id and shared
            // with OnDraw.
            if(!FrmNewFriendList.sprites.ContainsKey(i))
            {
                FrmNewFriendList.sprites[i] = FSprite.CreateSpriteByID(item.Player.IconId, Parent);
            }
            FrmNewFriendList.sprites[i].Update(milliseconds);

            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            X = ox - Parent.X;
            Y = oy - Parent.Y;

            float scale = g.Scale;
            UnityEngine.Rect? reference = g.ScaleReference;
            float x, y;
            // While the list is being scrolled, the press-zoom is not applied and the row is drawn
            // at its raw position.
            if (Parent.OffsetX != 0 || Parent.OffsetY != 0)
            {
                x = ox;
                y = oy;
            }
            else
            {
                g.Scale = CurrentScale;
                g.ScaleReference = new UnityEngine.Rect(Parent.X + X, Parent.Y + Y, m_normal.Width, m_normal.Height);
                // Centres the zoom on the row: at scale 0.9 and width 500, x moves right by 500 *
                // 0.1 / 2 = 25.
                x = ox + g.ScaleReference.Value.width * (1 - g.Scale) / 2.0f;
                y = oy + g.ScaleReference.Value.height * (1 - g.Scale) / 2.0f;
            }

            int i = (int)Tag;
            // The early return here restores g.Scale and g.ScaleReference as saved above.
            if (i >= GameCenter.Controller.Model.Player.Friend.InviteMeList.Count)
            {
                g.Scale = scale;
                g.ScaleReference = reference;
                return;
            }
            var invit = GameCenter.Controller.Model.Player.Friend.InviteMeList[i];


            //项目本身
            g.Draw(FrmNewFriendList.imgYellowLight, x + 12, y + 12);
            // The bar is drawn at 96% size, 10 units below the row top.
            g.Draw(FrmNewFriendList.imgFriendBar, x, y + 10, UnityEngine.Color.white, UnityEngine.Vector2.zero, 0, UnityEngine.Vector2.one * 0.96f, 0, null, null, true, true);

            //项目信息
            g.Text(invit.Player.PlayerName, x + 130, y + 52, new UnityEngine.Color(80f / 255f, 64f / 255f, 34f / 255f), null, 0, null, 110);
            g.Text(DogSE.Library.Util.Lang.TransFormat("战力 {0}", invit.Player.Hp), x + 130, y + 98, new UnityEngine.Color(80f / 255f, 64f / 255f, 34f / 255f), null, 0, null, 110);
            g.CenterText(DogSE.Library.Util.Lang.TransFormat("LV {0}", invit.Player.Level), x + 62, y + 118, new UnityEngine.Color(254f / 255f, 211f / 255f, 80f / 255f), null, 0, null, 110);
            if (!FrmNewFriendList.sprites.ContainsKey(i))
            {
                FrmNewFriendList.sprites[i] = FSprite.CreateSpriteByID(invit.Player.IconId, Parent);
            }
            FrmNewFriendList.sprites[i].X = x - Parent.X + 62;
            FrmNewFriendList.sprites[i].Y = y - Parent.Y + 100;
            FrmNewFriendList.sprites[i].Draw(g);

            //按钮
            CButtonZoom btnAccept = FrmNewFriendList.btnAcceptButton.GetCopyButton(i);
            btnAccept.X = x - Parent.X + 436;
            btnAccept.Y = y - Parent.Y + 52;
            btnAccept.Draw(g);
            CButtonZoom btnRefuse = FrmNewFriendList.btnRefuseButton.GetCopyButton(i);
            btnRefuse.X = x - Parent.X + 296;
            btnRefuse.Y = y - Parent.Y + 52;
            btnRefuse.Draw(g);

            // Restores the graphics scale state so that later draws are not zoomed.
            g.Scale = scale;
            g.ScaleReference = reference;
        }

        public override void FireClick()
        {
            base.FireClick();
            int i = (int)Tag;
            // Tag is range-checked because the invitation list may have changed since the row was
            // created.
            if (i >= 0 && i < GameCenter.Controller.Model.Player.Friend.InviteMeList.Count)
            {
                GameCenter.Controller.Friend.QueryFriendInfo(GameCenter.Controller.Model.Player.Friend.InviteMeList[i].Player.PlayerId);
            }       
        }
    }
}
