/*
 * Shows the barrage chat window: recent messages from Workflow.AcfunMessages as rich text rows in
 * a vertically scrolling list, plus five color buttons, an input box and a send button. OnShowing
 * calls SyncMessages, which builds the text blocks and a click area per row, then scrolls to the
 * end. Clicking a row's area queries that sender's friend info. OnUpdate recomputes the color
 * locks from the VIP thresholds on every tick before forwarding updates. The send handler
 * validates the text and then calls BarrageChat.SendMessage with the color of the selected button.
 */
using System;
using System.Linq;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using UnityEngine;
using AdvGame.RichText;
using Adventure.Client.Entity;
using Adventure.Client.Entity.BarrageChat;
using Adventure.Client.Entity.Template.Global;
using DogSE.Library.Util;
namespace AdvGame.View.Forms.Acfun
{
    class FrmAcfun : FrmBase
    {
        /// <summary>
        /// 最近发送的一条信息
        /// </summary>
        private string m_lastMessage;
        /// <summary>
        /// Caps the number of rows; it is also subtracted from the list width to get the text wrap
        /// width.
        /// </summary>
        public const int MAX_MESSAGE_COUNT = 20;
        private FImage m_imgBackground;
        private CAcfuncColorButton m_btnWhite;
        private CAcfuncColorButton m_btnBlue;
        private CAcfuncColorButton m_btnGreen;
        private CAcfuncColorButton m_btnViolet;
        private CAcfuncColorButton m_btnOrange;
        private FImage m_imgHead;
        private FImage m_imgSelect;
        private FImage m_imgLock;
        private  FImage m_imgColorBackground;
        private FImage m_imgInputBackground;
        private CButtonZoom m_btnSend;
        private CInputBox m_inputBox;
        private CButtonZoom m_btnReturn;
        private CDataListView m_dataListView;
        /// <summary>
        /// Preallocated to MAX_MESSAGE_COUNT. Only the first m_itemCount blocks are used, and each
        /// index pairs with the same index in m_textHitAreas.
        /// </summary>
        private RichTextBlock2[] m_textAreas;
        private CHitArea[] m_textHitAreas;
        private int m_itemCount;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first send always passes the three-second check.
        /// </summary>
        private DateTime m_lastSendTime;

        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { FContent.PATH_UI + "弹幕聊天" };
            }
        }

        public FrmAcfun(Game game)
            : base(game)
        {
            m_imgBackground = FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/BG panel.png");
            m_imgColorBackground = FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/color panel.png");
            m_imgSelect = FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/select.png");
            m_imgLock = FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/lock.png");
            m_imgHead = FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/talk decoration.png");
            m_imgInputBackground = FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/panel white.png");

            m_btnWhite = new CAcfuncColorButton(this, FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/white.png"), m_imgSelect, m_imgLock, m_imgColorBackground);
            m_btnWhite.X = 54;
            m_btnWhite.Y = 728;
            m_btnWhite.Click += (s, e) =>
            {
                // Each color handler clears all five flags and then sets its own, so exactly one
                // button stays selected after a click.
                m_btnWhite.IsSelected = false;
                m_btnViolet.IsSelected = false;
                m_btnOrange.IsSelected = false;
                m_btnGreen.IsSelected = false;
                m_btnBlue.IsSelected = false;
                m_btnWhite.IsSelected = true;
            };
            
            m_btnBlue = new CAcfuncColorButton(this, FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/blue.png"), m_imgSelect, m_imgLock, m_imgColorBackground);
            m_btnBlue.X = 243;
            m_btnBlue.Y = 728;


            
            m_btnBlue.Click += (s, e) =>
            {
                // Clicking a locked color shows a hint and leaves the current selection unchanged.
                if (m_btnBlue.IsLocked)
                {

                    FrmMessage.Float(Lang.Trans("聊天蓝色按钮提示"), 2000, null, null, null, 380, true);
                    return;
                }
                m_btnWhite.IsSelected = false;
                m_btnOrange.IsSelected = false;
                m_btnViolet.IsSelected = false;
                m_btnGreen.IsSelected = false;
                m_btnBlue.IsSelected = false;
                m_btnBlue.IsSelected = true;
            };
            m_btnViolet = new CAcfuncColorButton(this, FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/violet.png"), m_imgSelect, m_imgLock, m_imgColorBackground);
            m_btnViolet.X = 338;
            m_btnViolet.Y = 728;
            m_btnViolet.Click += (s, e) =>
            {
                if (m_btnViolet.IsLocked)
                {

                    FrmMessage.Float(Lang.Trans("聊天紫色按钮提示"), 2000, null, null, null, 380, true);
                    return;
                }
                m_btnWhite.IsSelected = false;
                m_btnOrange.IsSelected = false;
                m_btnViolet.IsSelected = false;
                m_btnGreen.IsSelected = false;
                m_btnBlue.IsSelected = false;
                m_btnViolet.IsSelected = true;
            };
            m_btnGreen = new CAcfuncColorButton(this, FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/green.png"), m_imgSelect, m_imgLock, m_imgColorBackground);
            m_btnGreen.X = 148;
            m_btnGreen.Y = 728;
            m_btnGreen.Click += (s, e) =>
            {
                if (m_btnGreen.IsLocked)
                {

                    FrmMessage.Float(Lang.Trans("聊天绿色按钮提示"), 2000, null, null, null, 380, true);
                    return;
                }
                m_btnWhite.IsSelected = false;
                m_btnOrange.IsSelected = false;
                m_btnViolet.IsSelected = false;
                m_btnGreen.IsSelected = false;
                m_btnBlue.IsSelected = false;
                m_btnGreen.IsSelected = true;
            };
            m_btnOrange = new CAcfuncColorButton(this, FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/orange.png"), m_imgSelect, m_imgLock, m_imgColorBackground);
            m_btnOrange.X = 433;
            m_btnOrange.Y = 728;
            m_btnOrange.Click += (s, e) =>
            {
                if (m_btnOrange.IsLocked)
                {

                    FrmMessage.Float(Lang.Trans("聊天橘色按钮提示"), 2000, null, null, null, 380, true);
                    return;
                }
                m_btnWhite.IsSelected = false;
                m_btnOrange.IsSelected = false;
                m_btnViolet.IsSelected = false;
                m_btnGreen.IsSelected = false;
                m_btnBlue.IsSelected = false;
                m_btnOrange.IsSelected = true;
            };
            m_inputBox = new CInputBox(this, m_imgInputBackground.Width, m_imgInputBackground.Height);
            m_inputBox.X = 54;
            m_inputBox.Y = 820;
            m_inputBox.FontColor = new Color(39 / 255f, 36 / 255f, 24 / 255f);
            m_inputBox.Tips = Lang.Trans("点击此处输入文字");
            m_btnSend = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/send.png"));
            m_btnSend.X = 486;
            m_btnSend.Y = 812;
            m_btnSend.Click += (s, e) =>
            {
                // The checks run in a fixed order: empty text, cooldown, repeat of the last
                // message, length over 40, then the VIP and power gate. The first one that fails
                // shows a hint and stops the send.
                if (string.IsNullOrEmpty(m_inputBox.Text))
                {

                    FrmMessage.Float(Lang.Trans("不能发送空消息哦！"), 2000, null, null, null, 380, true);
                    return;
                }

                //连续聊天限制检测, 三秒一条信息
                if ((DateTime.Now - m_lastSendTime).TotalMilliseconds < 3000)
                {

                    FrmMessage.Float(Lang.Trans("还需要等待一会儿才能发送消息哦！"), 2000, null, null, null, 380, true);
                    return;
                }
                if (m_lastMessage == m_inputBox.Text)
                {

                    FrmMessage.Float(Lang.Trans("不可发重复消息哦！"), 2000, null, null, null, 380, true);
                    return;
                }
                if (m_inputBox.Text.Length > 40)
                {

                    FrmMessage.Float(Lang.Trans("聊天消息过长哦，最多40个字！"), 2000, null, null, null, 380, true);
                    return;
                }
                // Sending is blocked only when both VIP level and team max HP are below their
                // thresholds; meeting either one is enough.
                if (GameCenter.Controller.Model.Player.VipLevel < GlobalTemplate.Game.CanChatVipLevel &&
                    GameCenter.Controller.Model.HeroTeam.MaxHP < GlobalTemplate.Game.CanChatHp)
                {
                    FrmMessage.Float(Lang.TransFormat("上阵战力达到{0}才可以发送弹幕聊天哦！", GlobalTemplate.Game.CanChatHp), 2000, null, null, null, 380, true);
                    return;
                }

                //根据选中的按钮确定消息颜色
                MessageColor type = MessageColor.White;
                // Orange maps to Yellow and violet to Red. The final else gives Blue, which is
                // also reached if no button is selected.
                if (m_btnWhite.IsSelected)
                {
                    type = MessageColor.White;
                }
                else if (m_btnOrange.IsSelected)
                {
                    type = MessageColor.Yellow;
                }
                else if (m_btnGreen.IsSelected)
                {
                    type = MessageColor.Green;
                }
                else if (m_btnViolet.IsSelected)
                {
                    type = MessageColor.Red;
                }
                else
                {
                    type = MessageColor.Blue;
                }


                GameCenter.Controller.BarrageChat.SendMessage(m_inputBox.Text, type);
                // These values feed the repeat check and the cooldown on the next send.
                m_lastMessage = m_inputBox.Text;
                m_inputBox.Text = string.Empty;
                m_lastSendTime = DateTime.Now;
            };

            m_dataListView = new CDataListView(this);
            m_dataListView.DrawSize = m_dataListView.InputSize = new UnityEngine.Vector2(580, 625);
            m_dataListView.ColumnShowCount = 1;
            m_dataListView.GetDataLength += () =>
            {
                // At most one list entry is reported. All rows are drawn inside that single entry,
                // whose height comes from DataSize set in SyncMessages.
                return Math.Min(1, m_itemCount);
            };
            m_dataListView.X = 50;
            m_dataListView.Y = 82;
            m_dataListView.MAX_OVER_Y = 50;
            m_dataListView.ScrollSpeed = 1.2f;
            m_dataListView.SpeedTimes = 3;
            m_dataListView.ScrollSpeedx2 = 3.2f;
            m_dataListView.ScrollTriggerDistance = 30f;
            m_dataListView.EnableXScroll = false;
            m_dataListView.EnableYScroll = true;
            m_dataListView.Moved += (s, e) =>
            {
                // Scrolling drops any pressed row, so a drag that started on a row does not end as
                // a click.
                if (m_textHitAreas == null) return;
                for (int i = 0; i < m_itemCount; i++)
                {
                    m_textHitAreas[i].LeavePressedState();
                }
            };
            m_dataListView.UpdataData += (index, timer, x, y) =>
            {
                if (m_textHitAreas == null) return;
                for (int i = 0; i < m_itemCount; i++)
                {
                    // Hit areas store unscrolled Y. They are shifted by OffsetY for the update and
                    // then restored. For example, Y 300 with OffsetY 120 is tested at 180.
                    float tmp = m_textHitAreas[i].Y;
                    m_textHitAreas[i].Y = tmp - m_dataListView.OffsetY;
                    m_textHitAreas[i].Update(timer);
                    m_textHitAreas[i].Y = tmp;
                }
            };
            m_dataListView.DrawData += (g,x,y,index) =>
                {
                    for (int i = 0; i < m_itemCount; i++)
                    {
                        m_textAreas[i].Draw(g,  -m_dataListView.OffsetX,  -m_dataListView.OffsetY);
                    }
                };

            m_textAreas = new RichTextBlock2[MAX_MESSAGE_COUNT];
            for (int i = 0; i < m_textAreas.Length; i++)
            {
                RichTextBlock2 info = new RichTextBlock2(this);
                // The wrap width is 580 - 20 = 560.
                info.MaxWidth = (int)m_dataListView.DrawSize.x - MAX_MESSAGE_COUNT;
                info.X = m_dataListView.X + 10;
                m_textAreas[i] = info;
            }

            m_btnReturn = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "弹幕聊天/BackButton.png"));
            m_btnReturn.X = 52;
            m_btnReturn.Y = 910;
            m_btnReturn.Click += (s, e) => Close();

            // Centers the form in the logical screen using the background image size.
            X = (Game.LOGIC_WIDTH - m_imgBackground.Width) / 2f;
            Y = (Game.LOGIC_HEIGHT - m_imgBackground.Height) / 2f;
            Width = m_imgBackground.Width;
            Height = m_imgBackground.Height;

            m_btnWhite.IsSelected = true;
        }


        protected override void OnUpdate(int milliseconds)
        {
            // Each color unlocks at its own ChatVipColor entry: [1] orange, [2] green, [3] blue,
            // [4] violet. White has no lock.
            m_btnBlue.IsLocked = GameCenter.Controller.Model.Player.VipLevel < GlobalTemplate.Game.ChatVipColor[3];
            m_btnGreen.IsLocked = GameCenter.Controller.Model.Player.VipLevel < GlobalTemplate.Game.ChatVipColor[2];
            m_btnOrange.IsLocked = GameCenter.Controller.Model.Player.VipLevel < GlobalTemplate.Game.ChatVipColor[1];
            m_btnViolet.IsLocked = GameCenter.Controller.Model.Player.VipLevel < GlobalTemplate.Game.ChatVipColor[4];
            m_dataListView.Update(milliseconds);
            m_btnSend.Update(milliseconds);
            m_btnReturn.Update(milliseconds);
            m_btnWhite.Update(milliseconds);
            m_btnBlue.Update(milliseconds);
            m_btnGreen.Update(milliseconds);
            m_btnViolet.Update(milliseconds);
            m_btnOrange.Update(milliseconds);
            m_inputBox.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            // Background and decorations are drawn first, so every child control appears on top of
            // them.
            g.Draw(m_imgBackground, X, Y);
            g.Draw(m_imgHead, X + 420, Y - 60);
            g.Draw(m_imgInputBackground, X + 54, Y + 820);
            m_dataListView.Draw(g);
            m_btnSend.Draw(g);
            m_btnWhite.Draw(g);
            m_btnBlue.Draw(g);
            m_btnGreen.Draw(g);
            m_btnViolet.Draw(g);
            m_btnOrange.Draw(g);
            m_inputBox.Draw(g);
            m_btnReturn.Draw(g);
        }



        /// <summary>
        /// 根据服务端传来的信息生成窗口中的所有数据
        /// </summary>
        public void SyncMessages()
        {
            if (Workflow.AcfunMessages == null) return;
            // Only the first messages in list order are shown, up to MAX_MESSAGE_COUNT.
            m_itemCount = Math.Min(m_textAreas.Length, Workflow.AcfunMessages.Count);
            m_textHitAreas = new CHitArea[m_itemCount];

            //渲染所有服务器端传递过来的聊天信息
            int allHeight = 0;
            for (int i = 0; i < m_itemCount; i++)
            {
                var msg = Workflow.AcfunMessages[i];
                m_textHitAreas[i] = new CHitArea(this);
                m_textHitAreas[i].Tag = msg.PlayerId;
                int playerid = msg.PlayerId;

                m_textHitAreas[i].X = m_dataListView.X;
                // The row and its text block share Y = list Y + height so far + 20. For example,
                // heights 40 and 60 put the rows at list Y + 20, + 60 and + 120.
                m_textHitAreas[i].Y = m_dataListView.Y + allHeight + 20;
                m_textHitAreas[i].Click += (s, e) =>
                {
                    // PlayerId 0 marks a system notice, and clicking that row does nothing.
                    if (playerid != 0)
                    {
                        GameCenter.Controller.Friend.QueryFriendInfo(playerid);
                    }
                };

                //计算这条消息的颜色
                string tag1 = "<c r=255 g=148 b=148>", tag2 = "</c>", tag3 = "", tag4 = "</c>";
                switch (msg.Color)
                {
                    case MessageColor.White: tag3 = "<c r=255 g=255 b=255>"; break;
                    case MessageColor.Yellow: tag3 = "<c r=255 g=190 b=29>"; break;
                    case MessageColor.Green: tag3 = "<c r=142 g=231 b=2>"; break;
                    case MessageColor.Blue: tag3 = "<c r=8 g=255 b=255>"; break;
                    case MessageColor.Red: tag3 = "<c r=218 g=137 b=255>"; break;

                }
                if (msg.PlayerId != GameCenter.Controller.Model.Player.Id)
                {
                    tag1 = tag3;
                }

                //设置描述信息
                var area = m_textAreas[i];
                if (playerid != 0)
                {
                    area.Text = tag1 + msg.PlayerName + ":" + tag2 + tag3 + msg.Context + tag4;
                }
                //否则是系统信息
                else
                {
                    tag1 = "<c r=255 g=137 b=22>";
                    // A system notice gets an orange label, and its text carries no color tag.
                    area.Text = tag1 + "系统公告:" + tag2 + msg.Context;
                }
                //计算大小与坐标
                area.ComputeSize();
                area.Y = m_dataListView.Y + allHeight + 20;
                allHeight += area.MaxHeight;

                // Set on every pass; the last pass leaves the sum of all row heights plus 60 units
                // of padding.
                m_dataListView.DataSize = new Vector2(m_dataListView.DrawSize.x, allHeight + 60);

                m_textHitAreas[i].Width = (int)m_dataListView.DrawSize.x;
                m_textHitAreas[i].Height = area.MaxHeight;
            }

            // Update(0) runs before MaxOffsetY is read, so the list offset is taken after the new
            // DataSize is applied and the view ends at the bottom of the rows.
            m_dataListView.Update(0);
            m_dataListView.OffsetY = m_dataListView.MaxOffsetY;
        }

        protected override bool OnShowing()
        {
            // Rows are rebuilt from the current messages every time the form is shown.
            SyncMessages();
            return true;
        }
    }
}
