/*
 * Shows the player's defence logs as a scrolling list of CDefendItem rows inside a panel sized by
 * its background image. The CDataListView asks for the row count and for the update and draw of
 * each visible index. GetItem builds rows lazily, and Bind refreshes existing rows from the
 * model's logs. The form subscribes to the FS controller's log-sync and claim-result events, so
 * both keep the rows current. After each claim result it also asks FrmFengShen to recheck its dot.
 */
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Common;
using Adventure.Client.Utils;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.FengShen.Components;
using AdvGame.View.Forms.HeroView.Components;
using UnityEngine;

namespace AdvGame.View.Forms.FengShen
{
    /// <summary>
    /// 防守记录: one CDefendItem row per log of Model.FSPlayer.BeChallengeLogs, each with its claim
    /// button; a claim refreshes the rows and FrmFengShen's dot.
    /// </summary>
    internal class FrmDefendRecord : FrmRecordClient
    {
        private CImage m_background;
        private CButtonZoom m_btnClose;
        private CDataListView m_dataList;

        /// <summary>
        /// Rows by log index, made on first use and reused after.
        /// </summary>
        private readonly List<CDefendItem> m_items = new List<CDefendItem>();

        private FormComponentManager components = new FormComponentManager();
        private string baseFolder = FContent.PATH_UI + "封神之阶/";

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.FrmFSDefendRecord; }
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }

        public FrmDefendRecord(Game game)
            : base(game)
        {
            var tmp = FContent.LoadImage(baseFolder + "BG Panel.png");
            // The form takes its size from the background image and is centred on the logical
            // screen.
            this.Width = tmp.Width;
            this.Height = tmp.Height;
            this.X = (Game.LOGIC_WIDTH - Width) / 2f;
            this.Y = (Game.LOGIC_HEIGHT - Height) / 2f;

            m_background = ProgressBarExtend.CreateImage(this, tmp, 0, 0);
            components.Add(m_background);

            m_btnClose = new CButtonZoom(this, FContent.LoadImage(baseFolder + "BackButton.png"));
            m_btnClose.SetXY(80, Height - 170);
            components.Add(m_btnClose);
            m_btnClose.Click += delegate { Close(); };

            var bar = FContent.LoadImage(baseFolder + "FriendBar.png");
            m_dataList = new CDataListView(this);
            m_dataList.X = (Width - bar.Width) / 2f;
            m_dataList.Y = 120;
            m_dataList.ColumnShowCount = 1;
            // Each row is the bar's height plus 10, which leaves a 10-pixel gap between rows.
            m_dataList.DataSize = new Vector2(bar.Width, bar.Height + 10);
            // The list starts at y 120 and is Height−300 tall, so it ends at Height−180, 10 pixels
            // above the close button at Height−170.
            m_dataList.InputSize = new Vector2(bar.Width, m_btnClose.Y - 130);
            m_dataList.DrawSize = m_dataList.InputSize;
            // The count is read live from the model, so the list never asks for an index past the
            // current logs.
            m_dataList.GetDataLength = () => GameCenter.Controller.Model.FSPlayer.BeChallengeLogs.Count;
            // The list gives screen positions; rows are placed relative to this form.
            m_dataList.UpdataData = (i, timer, px, py) =>
            {
                var item = GetItem(i);
                item.SetXY(px - X, py - Y);
                item.Update(timer);
            };
            m_dataList.DrawData = (g, px, py, i) =>
            {
                var item = GetItem(i);
                item.SetXY(px - X, py - Y);
                item.Draw(g);
            };
            components.Add(m_dataList);

            // These subscriptions are made once per form and never removed, so they live as long
            // as the controller's FS events.
            GameCenter.Controller.FS.SyncChallengeLogs += (s, e) => Bind();
            GameCenter.Controller.FS.GetChallengeLogRewardRet += new EventHandler<Adventure.Client.Logic.Controller.FS.GetChallengeLogRewardEventArgs>(FS_GetChallengeLogRewardRet);
        }

        void FS_GetChallengeLogRewardRet(object sender, Adventure.Client.Logic.Controller.FS.GetChallengeLogRewardEventArgs e)
        {
            if (e.Result == Adventure.Client.Entity.FS.GetChallengeLogRewardResultType.Success)
            {
                // Only a successful claim refreshes the rows. A failure shows the result's
                // description as a floating message instead.
                Bind();
            }
            else
            {
                FrmMessage.Float(e.Result.GetEnumDescription(), 2000, null, null, null, 380, true);
            }
            // Runs on success and on failure alike, so the FrmFengShen dot always follows the
            // latest result.
            this.Game.FrmFengShen.CheckDefendDot();
        }

        /// <summary>
        /// Fills the rows from the defence logs and shows the list.
        /// </summary>
        public void SetData()
        {
            // Rows built earlier are refreshed before the dialog shows; rows not yet built take
            // their data in GetItem.
            Bind();
            this.ShowDialog();
        }

        private CDefendItem GetItem(int index)
        {
            // Asking for index 3 when two rows exist builds rows 2 and 3, each bound to the log at
            // its own index.
            while (m_items.Count <= index)
            {
                var item = new CDefendItem(this);
                item.SetData(GameCenter.Controller.Model.FSPlayer.BeChallengeLogs[m_items.Count]);
                m_items.Add(item);
            }
            return m_items[index];
        }

        private void Bind()
        {
            var logs = GameCenter.Controller.Model.FSPlayer.BeChallengeLogs;
            // Only rows that exist and still have a log are refreshed. Rows past the current log
            // count keep their old data, but the list does not ask for them.
            for (int i = 0; i < m_items.Count && i < logs.Count; i++)
            {
                m_items[i].SetData(logs[i]);
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }
    }
}
