using System;
using AdvGame.RichText;
using AdvGame.View.Components;
using AdvGame.FScene.Content;
using AdvGame.View.Forms.Friend;
using Adventure.Client;
using Adventure.Client.Entity.Common;
using AdvGame.FScene.Graphics;
using Adventure.Client.Entity.PlayerOrders;
using DogSE.Library.Util;

namespace AdvGame.View.Forms.Friend
{
    /// <summary>
    /// 删除好友确认对话框
    /// </summary>
    class FrmRemoveFriend : FrmBase
    {

        public override string[] UsingImageRoot
        {
            get { return new string[] { "ui/好友" }; }
        }

        FImage imgDisposeApplicationBar = FContent.LoadImage("ui/好友/Panel2.png");
        FImage imgCanecl = FContent.LoadImage("ui/好友/取消.png");
        FImage imgRemove = FContent.LoadImage("ui/好友/DeletButton.png");
        CButtonZoom btnRemove;
        CButtonZoom btnCannecl;
        RichTextBlock2 richText;
        PlayerOrderData m_data;
        public override FrmType Type
        {
            get { return FrmType.Top; }
        }


        /// <summary>
        /// Stores the target order and words the prompt by the platform the friend came from, then
        /// shows the dialog. It must be called before the remove button is used, because m_data is
        /// only set here.
        /// </summary>
        public void ShowPlayerId(PlayerOrderData data)
        {
            m_data = data;
            string str = string.Empty;
            switch (data.From)
            {
                case PlatformTypes.QQ:
                    str = Lang.Trans("确认删除QQ好友?");
                    break;
                case PlatformTypes.AILumandComV:
                    str = Lang.Trans("确认删除爱应用好友?");
                    break;
                case PlatformTypes.Weixin:
                    str = Lang.Trans("确认删除微信好友?");
                    break;
                default:
                    str = Lang.Trans("确认删除好友?");
                    break;
            }
            richText.Text = str;
            ShowDialog();
        }

        public FrmRemoveFriend(Game game)
            : base(game)
        {
            btnRemove = new CButtonZoom(this, imgRemove, null, 0, 356, 276);
            btnRemove.Click += (s, e) =>
              {
                  // Sends the removal for the player id stored by ShowPlayerId, then closes the
                  // dialog.
                  GameCenter.Controller.Friend.RemoveFriends(m_data.PlayerId);
                  Close();
              };
            btnCannecl = new CButtonZoom(this, imgCanecl, null, 0, 123, 276);
            btnCannecl.Click += (s, e) =>
               {
                   Close();
               };

            richText = new RichTextBlock2(this, null, 300);
            richText.X = 142;
            richText.Y = 108;

            // Centres the dialog on the logical screen using the panel image size.
            X = (AdvGame.Game.LOGIC_WIDTH - imgDisposeApplicationBar.Width) / 2;
            Y = (AdvGame.Game.LOGIC_HEIGHT - imgDisposeApplicationBar.Height) / 2;
            Width = imgDisposeApplicationBar.Width;
            Height = imgDisposeApplicationBar.Height;
        }

        protected override void OnUpdate(int milliseconds)
        {
            richText.Update(milliseconds);
            btnRemove.Update(milliseconds);
            btnCannecl.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            g.Draw(imgDisposeApplicationBar, X, Y);

            btnRemove.Draw(g);
            btnCannecl.Draw(g);

            richText.Draw(g);

        }
    }
}
