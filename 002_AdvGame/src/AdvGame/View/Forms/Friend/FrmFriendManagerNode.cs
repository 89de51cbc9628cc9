/*
 * Draws and drives one friend row on the friend management page: tick box, icon, name, Hp,
 * intimacy and online status. One instance acts as a template. GetCopyButton creates and caches a
 * separate copy per row index, each with its own CCheckBox, and the form rebinds Friend on those
 * copies every frame. FireClick, the button's click action, toggles the tick. A short tap in the
 * 120 by 127 area at the row's top-left asks the controller for that friend's details. Nothing is
 * drawn or updated while Friend is null.
 */
namespace AdvGame.View.Forms.Friend
{
    using AdvGame;
    using AdvGame.FScene;
    using AdvGame.FScene.Content;
    using AdvGame.FScene.Graphics;
    using AdvGame.FScene.Input;
    using AdvGame.View.Components;
    using Adventure.Client.Entity.Friends;
    using DogSE.Library.Time;
    using DogSE.Library.Util;
    using System.Collections.Generic;
    using UnityEngine;

    internal class FrmFriendManagerNode : CButtonZoom
    {
        private FImage imgBackground = FContent.LoadImage("ui/好友/heropanel.png");
        private FImage imgYellow = FContent.LoadImage("ui/好友/YellowLight.png");
        private FImage imgCheckBoxBackground = FContent.LoadImage("ui/好友/small.png");
        private FImage imgCheckBoxGou = FContent.LoadImage("ui/好友/打开.png");
        private FImage imgHeart = FContent.LoadImage("ui/好友/heart.png");
        private CCheckBox btnSelected;
        private FSprite sprite;
        private Color colText = new Color(0.3137255f, 0.2509804f, 0.13333334f);
        /// <summary>
        /// Maps row index to copy. Entries are created on first request and never removed, so
        /// AllCopyItesm returns every slot ever requested.
        /// </summary>
        private Dictionary<int, FrmFriendManagerNode> copyItems = new Dictionary<int, FrmFriendManagerNode>();

        public FrmFriendManagerNode(FrmBase parent) : base(parent, FContent.LoadImage("ui/好友/heropanel.png"), null, 0, 0, 0)
        {
            // The tick box is created on the parent form; OnDraw moves it onto the row each frame.
            this.btnSelected = new CCheckBox(base.Parent, this.imgCheckBoxBackground, this.imgCheckBoxGou);
            base.IsPressScale = false;
        }

        protected override void OnDraw(FGraphics g)
        {
            if (this.Friend != null)
            {
                // g's scale state is saved and restored around each part. The yellow light and the
                // row content are scaled by CurrentScale about this row's rectangle, while
                // base.OnDraw runs with the caller's settings.
                float scale = g.Scale;
                Rect? reference = g.ScaleReference;
                g.Scale = this.CurrentScale;
                g.ScaleReference = new Rect?(new Rect(base.Parent.X + this.X, base.Parent.Y + this.Y, (float) this.m_normal.Width, (float) this.m_normal.Height));
                // a and b shift the origin by half the shrink so content scales toward the row
                // centre. With a 300-wide rectangle and scale 0.9, a = X + 15.
                float a = this.X + (g.ScaleReference.Value.width * (1f - g.Scale)) / 2f;
                float b = this.Y + (g.ScaleReference.Value.height * (1f - g.Scale)) / 2f;
                g.Draw(this.imgYellow, (base.Parent.X + a) + 20f, (base.Parent.Y + b) + 16f, 0);
                g.Scale = scale;
                g.ScaleReference = reference;
                base.OnDraw(g);
                g.Scale = this.CurrentScale;
                g.ScaleReference = new Rect?(new Rect(base.Parent.X + this.X, base.Parent.Y + this.Y, (float) this.m_normal.Width, (float) this.m_normal.Height));
                // Copies are rebound to other friends after a re-sort, so the sprite is rebuilt
                // whenever the bound player's IconId differs from the sprite's ID.
                if ((this.sprite == null) || (this.sprite.ID != this.Friend.Player.IconId))
                {
                    this.sprite = FSprite.CreateSpriteByID(this.Friend.Player.IconId, base.Parent);
                }
                this.sprite.X = 66f + a;
                this.sprite.Y = 96f + b;
                this.sprite.Draw(g);
                g.Draw(this.imgHeart, (base.Parent.X + a) + 1f, (base.Parent.Y + b) + 5f, 0);
                g.CenterText(this.Friend.Player.Intimacy.ToString(), (base.Parent.X + a) + 1f + (this.imgHeart.Width / 2), ((base.Parent.Y + b) + 5f + (this.imgHeart.Height / 2)) - 9f, null, null, 0.0, null, 110, null);
                g.Text(this.Friend.Player.PlayerName, (base.Parent.X + a) + 131f, (base.Parent.Y + b) + 22f, new Color?(this.colText), null, 0.0, null, 110, null);
                g.Text(Lang.TransFormat("战力 {0}", new object[] { this.Friend.Player.Hp }), (base.Parent.X + a) + 131f, (base.Parent.Y + b) + 61f, new Color?(this.colText), null, 0.0, null, 110, null);
                // A player counts as online when IsOnline is set or the last login is less than an
                // hour before OneServer.NowTime. Otherwise the time text comes from FrmFriends.
                bool flag = this.Friend.Player.IsOnline || ((OneServer.NowTime - this.Friend.Player.LastLoginTime).TotalHours < 1.0);
                g.Text(Lang.TransFormat(flag ? "在线" : base.Parent.Game.FrmFriends.GetLastLoginTimeString(this.Friend.Player.LastLoginTime), new object[0]), (base.Parent.X + a) + 131f, (base.Parent.Y + b) + 89f, new Color?(flag ? new Color(0.23921569f, 0.627451f, 0.003921569f) : this.colText), null, 0.0, null, 110, null);
                this.btnSelected.X = a + 260f;
                this.btnSelected.Y = b + 9f;
                this.btnSelected.Draw(g);
                // Restores the caller's scale so later drawing by the form is not scaled.
                g.Scale = scale;
                g.ScaleReference = reference;
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            if (this.Friend != null)
            {
                if ((this.sprite == null) || (this.sprite.ID != this.Friend.Player.IconId))
                {
                    this.sprite = FSprite.CreateSpriteByID(this.Friend.Player.IconId, base.Parent);
                }
                this.sprite.X = 66f;
                this.sprite.Y = 96f;
                this.sprite.Update(milliseconds);
                // Mouse position relative to this row; the form sets X and Y to the screen
                // position minus its own.
                float num = FInput.MouseX - base.Parent.X - this.X;
                float num2 = FInput.MouseY - base.Parent.Y - this.Y;
                // This counts as a tap only if all of these hold: the mouse is inside the list
                // band (200 to LOGIC_HEIGHT - 339), within 5 pixels of where the press began,
                // inside the 120 by 127 top-left area, and the mouse type is Clicked. For example,
                // with the row at X 44, the parent at 0 and the mouse at 150, num is 106, which is
                // inside.
                if (((FInput.MouseY > 200) && (FInput.MouseY < (Game.LOGIC_HEIGHT - 339f))) && (((MathHelper.Distance(FInput.MouseX - FInput.OldState.MouseState.DownX, (float) (FInput.MouseY - FInput.OldState.MouseState.DownY)) < 5f) && ((num > 0f) && (num < 120f))) && (((num2 > 0f) && (num2 < 127f)) && (FInput.MouseType == FMouseType.Clicked))))
                {
                    // Marks the input as handled before the query is sent.
                    FInput.handleObject = 1;
                    GameCenter.Controller.Friend.QueryFriendInfo(this.Friend.Player.PlayerId);
                }
                base.OnUpdate(milliseconds);
            }
        }

        /// <summary>
        /// Toggles the tick instead of running the base click action.
        /// </summary>
        public override void FireClick()
        {
            this.btnSelected.IsChecked = !this.btnSelected.IsChecked;
        }

        public FrmFriendManagerNode GetCopyButton(int index)
        {
            if (!this.copyItems.ContainsKey(index))
            {
                FrmFriendManagerNode node = new FrmFriendManagerNode(base.Parent);
                node.X = base.X;
                node.Y = base.Y;
                node.Tag = index;
                node.CopyClick(this);
                this.copyItems[index] = node;
            }
            return this.copyItems[index];
        }

        public IEnumerable<FrmFriendManagerNode> AllCopyItesm()
        {
            return this.copyItems.Values;
        }

        public FriendNode Friend { get; set; }

        /// <summary>
        /// Selection is just the tick box state, so unticking a copy is how Sort and the delete
        /// button clear it.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.btnSelected.IsChecked;
            }
            set
            {
                this.btnSelected.IsChecked = value;
            }
        }
    }
}
