/*
 * Shows a top-level dialog where the player picks a mining project by choosing one of four tile
 * types in the top row and one of three depth levels in the bottom row, then confirms it.
 * GetProjectId combines the two selections into a project id that drives the rest of the form.
 * Showing the form or clicking a tile sends a resource sync request for that id, and the sync
 * event stores the returned resource ids and count, then calls DisplayDigInfo. CheckOk compares
 * the project template's requirements with the player's depth, pick and detonator counts to enable
 * the confirm button, and OnUpdate reruns it every frame along with the count texts. OnDraw paints
 * the managed components first, then the tiles, focus frames, ore icons and info texts kept
 * outside the component manager.
 */
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms;
using AdvGame.View.Forms.HeroView.Components;
using System;
using UnityEngine;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Mining;
using DogSE.Library.Util;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller.MiningMap;


namespace AdvGame.View.Forms.Mining
{
    //选择挖掘项目
    class FrmMiningChooseDigAgent : FrmRecordClient
    {
        public override FrmType Type { get { return FrmType.Top; } }
        public override WimdowsType WimdowsType { get { return WimdowsType.MiningWorkshopChooseDigAgent; } }
        public override string[] UsingImageRoot { get { return new string[] { m_basePath, m_basePath2 }; } }

        /// <summary>
        /// Holds the components that OnUpdate and OnDraw update and draw through one call; images
        /// and texts not added here are drawn by hand in OnDraw.
        /// </summary>
        private FormComponentManager components = new FormComponentManager();
        /// <summary>
        /// Resource ids from the latest sync event; null until the first event arrives, and
        /// DisplayDigInfo leaves the ore icons untouched while it is null.
        /// </summary>
        private int[] m_resIds = null;  //产量id
        private int m_oresNum = 0;   //产量数量
        /// <summary>
        /// Top-row selection, 1 to 4, taken from the hit area tags; it picks the tile image and the
        /// block of three project ids.
        /// </summary>
        private int m_selectIndex = 0;//当前施工类别
        /// <summary>
        /// Bottom-row selection, 5 to 7, taken from the hit area tags; GetProjectId subtracts 4
        /// from it to get the position inside the block.
        /// </summary>
        private int m_selectIndex2 = 0;//当前施工类别

        private string m_basePath = FContent.PATH_UI + "工坊1280/";
        private string m_basePath2 = FContent.PATH_UI + "挖矿地图point/";
        private CImage m_background1;    //底板
        private CImage m_tile1;//累地图层级图
        private CImage m_tile2;//累地图层级图
        private CImage m_tile3;//累地图层级图
        private CImage m_tile4;//累地图层级图
        private CImage m_focus1;//选中框1
        private CImage m_focus2;//选中框2
        private CImage m_level1;//层级显示
        private CImage m_level2;//层级显示
        private CImage m_level3;//层级显示
        private CImage m_detonator;//雷管
        private CImage m_miningPick;//矿镐
        private CImage[] m_ores;//产量
        private CHitArea m_btnSelectTile1;
        private CHitArea m_btnSelectTile2;
        private CHitArea m_btnSelectTile3;
        private CHitArea m_btnSelectTile4;
        private CHitArea m_btnSelectTile5;
        private CHitArea m_btnSelectTile6;
        private CHitArea m_btnSelectTile7;

        private CTextArea m_costInfoText;
        private CTextArea m_recieveInfoText;
        private CTextArea m_recieveInfoTextEx;
        private CTextArea m_recieveInfoTextEx2;

        private CTextArea m_detonatorCountText;
        private CTextArea m_miningPickCountText;
        private CTextArea m_digDepthTitleText;
        private CTextArea m_digDepthText;
        private CTextArea m_needMinDepthText;
        private CButtonZoom m_okBtn;
        private CButtonZoom m_cancelBtn;

        /// <summary>
        /// Number of ore icon slots; resource ids beyond this count are not shown.
        /// </summary>
        const int oreCount = 3;
        public FrmMiningChooseDigAgent(Game game)
            : base(game)
        {
            InitForm();
        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        private void InitForm()
        {
            // Ore icons stay out of the component manager and are spaced 63 apart from x 450;
            // OnDraw draws only the slots whose image has been set.
            m_ores = new CImage[oreCount];
            for (int i = 0; i < oreCount; i++)
            {
                m_ores[i] = new CImage(this);
                ProgressBarExtend.SetXY(m_ores[i], 450 + i * 63, 570);
                m_ores[i].Scale = new Vector2(0.5f, 0.5f);
            }
            m_background1 = new CImage(this);
            m_background1.Image = FContent.LoadImage(m_basePath + "工坊1280-确认框.png");
            // Only children added here are updated and drawn by the component manager.
            AddChild(m_background1);

            m_okBtn = new CButtonZoom(this, FContent.LoadImage(m_basePath + "确定.png"),
                FContent.LoadImage(m_basePath + "确定-灰色.png"), 0, 0, 0);
            ProgressBarExtend.SetXY(m_okBtn, 443, 961);
            // Confirm submits the currently selected project id and closes; CheckOk enables the
            // button only when all requirements are met.
            m_okBtn.Click += (s, e) =>
            {
                GameCenter.Controller.MiningMap.AddDiggingProxy(this.GetProjectId());
                Close();
            };
            AddChild(m_okBtn);

            // Cancel closes without submitting anything.
            m_cancelBtn = new CButtonZoom(this, FContent.LoadImage(m_basePath + "取消.png"), null, 0, 0, 0);
            ProgressBarExtend.SetXY(m_cancelBtn, 138, 961);
            m_cancelBtn.Click += (s, e) =>
            {
                Close();
            };
            AddChild(m_cancelBtn);
            m_detonator = new CImage(this);
            m_detonator.Image = FContent.LoadImage(m_basePath + "雷管.png");
            ProgressBarExtend.SetXY(m_detonator, 280, 290);
            AddChild(m_detonator);
            m_miningPick = new CImage(this);
            m_miningPick.Image = FContent.LoadImage(m_basePath + "挖掘次数.png");
            ProgressBarExtend.SetXY(m_miningPick, 383, 290);
            AddChild(m_miningPick);
            m_detonatorCountText = new CTextArea(this, 110);
            m_detonatorCountText.FontColor = Color.white;
            ProgressBarExtend.SetXY(m_detonatorCountText, 331, 305);
            AddChild(m_detonatorCountText);
            m_miningPickCountText = new CTextArea(this, 110);
            m_miningPickCountText.FontColor = Color.white;
            ProgressBarExtend.SetXY(m_miningPickCountText, 435, 305);
            AddChild(m_miningPickCountText);
            m_digDepthTitleText = new CTextArea(this, 110);
            m_digDepthTitleText.FontColor = Color.yellow;
            ProgressBarExtend.SetXY(m_digDepthTitleText, 491, 305);
            m_digDepthTitleText.Text = "挖掘深度";
            AddChild(m_digDepthTitleText);
            m_digDepthText = new CTextArea(this, 110);
            m_digDepthText.FontColor = Color.white;
            ProgressBarExtend.SetXY(m_digDepthText, 590, 305);
            AddChild(m_digDepthText);
            m_needMinDepthText = new CTextArea(this, 110);
            m_needMinDepthText.FontColor = Color.white;
            ProgressBarExtend.SetXY(m_needMinDepthText, 270, 545);
            AddChild(m_needMinDepthText);

            // The tile, level and focus images are not in the component manager; DrawTiles and
            // OnDraw position and draw them.
            m_tile1 = new CImage(this) { Scale = new Vector2(0.64f, 0.64f) };
            m_tile1.Image = FContent.LoadImage(m_basePath + "2401.png");
            m_tile2 = new CImage(this) { Scale = new Vector2(0.64f, 0.64f) };
            m_tile2.Image = FContent.LoadImage(m_basePath + "2402.png");
            m_tile3 = new CImage(this) { Scale = new Vector2(0.64f, 0.64f) };
            m_tile3.Image = FContent.LoadImage(m_basePath + "2403.png");
            m_tile4 = new CImage(this) { Scale = new Vector2(0.64f, 0.64f) };
            m_tile4.Image = FContent.LoadImage(m_basePath + "2404.png");
            m_level1 = new CImage(this);
            m_level1.Image = FContent.LoadImage(m_basePath + "L1.png");
            ProgressBarExtend.SetXY(m_level1, 157, 744);
            m_level2 = new CImage(this);
            m_level2.Image = FContent.LoadImage(m_basePath + "L2.png");
            ProgressBarExtend.SetXY(m_level2, 331, 744);
            m_level3 = new CImage(this);
            m_level3.Image = FContent.LoadImage(m_basePath + "L3.png");
            ProgressBarExtend.SetXY(m_level3, 509, 744);

            m_focus1 = new CImage(this);
            m_focus1.Image = FContent.LoadImage(m_basePath + "选中框.png");
            m_focus2 = new CImage(this);
            m_focus2.Image = FContent.LoadImage(m_basePath + "选中框.png");

            // Tags 1 to 4 mark the top row, and btnSelectTile_Click reads them back by parsing the
            // tag.
            m_btnSelectTile1 = ProgressBarExtend.CreateHitArea(this, 126, 453, 80, 80);
            m_btnSelectTile1.Click += new EventHandler(btnSelectTile_Click);
            ProgressBarExtend.SetXY(m_btnSelectTile1, 126, 453);
            m_btnSelectTile1.Tag = 1;
            AddChild(m_btnSelectTile1);
            m_btnSelectTile2 = ProgressBarExtend.CreateHitArea(this, 258, 453, 80, 80);
            m_btnSelectTile2.Click += new EventHandler(btnSelectTile_Click);
            ProgressBarExtend.SetXY(m_btnSelectTile2, 258, 453);
            m_btnSelectTile2.Tag = 2;
            AddChild(m_btnSelectTile2);                                    
            m_btnSelectTile3 = ProgressBarExtend.CreateHitArea(this, 392, 453, 80, 80);
            m_btnSelectTile3.Click += new EventHandler(btnSelectTile_Click);
            ProgressBarExtend.SetXY(m_btnSelectTile3, 392, 453);
            m_btnSelectTile3.Tag = 3;
            AddChild(m_btnSelectTile3);                                    
            m_btnSelectTile4 = ProgressBarExtend.CreateHitArea(this, 524, 453, 80, 80);
            m_btnSelectTile4.Click += new EventHandler(btnSelectTile_Click);
            ProgressBarExtend.SetXY(m_btnSelectTile4, 524, 453);
            m_btnSelectTile4.Tag = 4;
            AddChild(m_btnSelectTile4);

            // Tags 5 to 7 mark the bottom row; SetXY sets the final position, so hit areas 6 and 7
            // end up at x 328 and 505 despite their creation coordinates.
            m_btnSelectTile5 = ProgressBarExtend.CreateHitArea(this, 154, 718, 80, 80);
            m_btnSelectTile5.Click += new EventHandler(btnSelectTile_Click);
            ProgressBarExtend.SetXY(m_btnSelectTile5, 154, 718);
            m_btnSelectTile5.Tag = 5;
            AddChild(m_btnSelectTile5);
            m_btnSelectTile6 = ProgressBarExtend.CreateHitArea(this, 154, 718, 80, 80);
            m_btnSelectTile6.Click += new EventHandler(btnSelectTile_Click);
            ProgressBarExtend.SetXY(m_btnSelectTile6, 328, 718);
            m_btnSelectTile6.Tag = 6;
            AddChild(m_btnSelectTile6);
            m_btnSelectTile7 = ProgressBarExtend.CreateHitArea(this, 154, 718, 80, 80);
            m_btnSelectTile7.Click += new EventHandler(btnSelectTile_Click);
            ProgressBarExtend.SetXY(m_btnSelectTile7, 505, 718);
            m_btnSelectTile7.Tag = 7;
            AddChild(m_btnSelectTile7);

            // These texts are not added to the manager, and OnDraw draws each one only when its
            // text is non-empty, so the cost and reward lines stay hidden until the first sync
            // fills them.
            m_costInfoText = new CTextArea(this, 110);
            m_costInfoText.FontColor = Color.white;
            ProgressBarExtend.SetXY(m_costInfoText, 350, 847);
            m_recieveInfoText = new CTextArea(this, 110);
            m_recieveInfoText.FontColor = Color.white;
            ProgressBarExtend.SetXY(m_recieveInfoText, 200, 891);
            m_recieveInfoTextEx = new CTextArea(this, 110);
            m_recieveInfoTextEx.FontColor = Color.white;
            ProgressBarExtend.SetXY(m_recieveInfoTextEx, 440, 891);
            m_recieveInfoTextEx2 = new CTextArea(this, 110);
            m_recieveInfoTextEx2.FontColor = Color.white;
            ProgressBarExtend.SetXY(m_recieveInfoTextEx2, 270, 585);            
            m_recieveInfoTextEx2.Text = DogSE.Library.Util.Lang.Trans("可能获得的收益");
            // The form takes the size of the background image.
            Width = m_background1.Image.Width;
            Height = m_background1.Image.Height;
        }

        void btnSelectTile_Click(object sender, EventArgs e)
        {
            CHitArea obj = sender as CHitArea;
            if (obj.Tag == null)
            {
                return;
            }
            int index = int.Parse(obj.Tag.ToString());
            // Choosing a top-row tile also resets the bottom row to its first level and moves
            // focus2 back to x 142; for example, tag 3 puts focus1 at x 114 + 132 * 2 = 378.
            if (index <= 4)
            {
                m_selectIndex = index;
                ProgressBarExtend.SetXY(m_focus1, 114 + 132 * (index - 1), 442);
                m_selectIndex2 = 5;
                ProgressBarExtend.SetXY(m_focus2, 142, 706);
            }
            else
            {
                // For example, bottom-row tag 7 puts focus2 at x 142 + 175 * 2 = 492.
                m_selectIndex2 = index;
                ProgressBarExtend.SetXY(m_focus2, 142 + 175 * (index - 5), 706);
            }
            // The new project id triggers a fresh resource sync, whose event refreshes the cost
            // and reward display, and CheckOk reevaluates the confirm button at once instead of
            // waiting for the next update.
            int id = this.GetProjectId();
            GameCenter.Controller.MiningMap.SyncMiningMapDigAgentResourceRequest(id);
            this.CheckOk();
        }
        protected override bool OnShowing()
        {
            // Each showing starts from tile 1 and level 5, which is project id 1.
            m_selectIndex = 1;
            ProgressBarExtend.SetXY(m_focus1, 114, 442);
            m_selectIndex2 = 5;
            ProgressBarExtend.SetXY(m_focus2, 142, 706);
            // This handler is added on each call of OnShowing; it stores the returned resource ids
            // and count and rebuilds the dig info.
            GameCenter.Controller.MiningMap.SyncMiningMapDigAgentResourceEvent += (s, e) =>
            {
                m_resIds = e.ResIds;
                m_oresNum = e.Num;
                DisplayDigInfo();
            };
            // Requests resources for the default project so the display fills in when the event
            // arrives.
            GameCenter.Controller.MiningMap.SyncMiningMapDigAgentResourceRequest(this.GetProjectId());
            return base.OnShowing();
        }
        protected override void OnUpdate(int milliseconds)
        {
            // Running CheckOk every frame keeps the confirm button and warning text current as the
            // player's counts change.
            this.CheckOk();

            m_detonatorCountText.Text = GameCenter.Controller.Model.Res.Detonator.ToString();
            m_miningPickCountText.Text = GameCenter.Controller.Model.MiningMap.MiningPickNum.ToString();
            m_digDepthText.Text = GameCenter.Controller.Model.MiningMap.MaxMiningDepth.ToString() + DogSE.Library.Util.Lang.Trans("米");
            components.Update(milliseconds);
        }
        protected override void OnDraw(FGraphics g)
        {
            // Components are drawn first, so the tiles, focus frames, icons and texts painted
            // after them appear on top.
            components.Draw(g);
            DrawTiles(g);
            // OnShowing sets both indices positive, so both frames are normally drawn.
            if (m_selectIndex > 0)
            {
                m_focus1.Draw(g);
            }
            if (m_selectIndex2 > 0)
            {
                m_focus2.Draw(g);
            }
            for (int i = 0; i < oreCount; i++)
            {
                if (m_ores[i].Image != null)
                {
                    m_ores[i].Draw(g);
                }
            }

            if (!string.IsNullOrEmpty(m_costInfoText.Text))
            {
                m_costInfoText.Draw(g);
            }
            if (!string.IsNullOrEmpty(m_recieveInfoText.Text))
            {
                m_recieveInfoText.Draw(g);
            }
            if (!string.IsNullOrEmpty(m_recieveInfoTextEx.Text))
            {
                m_recieveInfoTextEx.Draw(g);
            }
            if (!string.IsNullOrEmpty(m_recieveInfoTextEx2.Text))
            {
                m_recieveInfoTextEx2.Draw(g);
            }
        }
        /// <summary>
        /// Draws the selected tile type three times, once over each level slot, by moving the same
        /// image; an index outside 1 to 4 draws neither the tiles nor the level labels.
        /// </summary>
        private void DrawTiles(FGraphics g)
        {
            CImage draw = null;
            if (m_selectIndex == 1)
            {
                draw = m_tile1;
            }
            else if (m_selectIndex == 2)
            {
                draw = m_tile2;
            }
            else if (m_selectIndex == 3)
            {
                draw = m_tile3;
            }
            else if (m_selectIndex == 4)
            {
                draw = m_tile4;
            }
            else
            {
                return;
            }

            // The position is set right before each Draw because one image is reused for all three
            // slots.
            ProgressBarExtend.SetXY(draw, 155, 720);
            draw.Draw(g);
            ProgressBarExtend.SetXY(draw, 330, 720);
            draw.Draw(g);
            ProgressBarExtend.SetXY(draw, 505, 720);
            draw.Draw(g);
            m_level1.Draw(g);
            m_level2.Draw(g);
            m_level3.Draw(g);
        }
        /// <summary>
        /// Builds the cost, time and reward texts from the template of the current project and
        /// shows up to three ore icons from the last synced resource ids.
        /// </summary>
        private void DisplayDigInfo()
        {
            ProjectTypeTemplate template = Templates.GetProjectTypeTemplate(this.GetProjectId());
            string str = DogSE.Library.Util.Lang.TransFormat("花费:矿镐{0}", template.CostMiningPickNum);
            // The detonator cost is appended only when it is positive, so a pick-only project
            // shows just its pick cost.
            if (template.CostDetonatorNum > 0)
            {
                str += DogSE.Library.Util.Lang.TransFormat(" 雷管{0}", template.CostDetonatorNum);
            }
            m_costInfoText.Text = DogSE.Library.Util.Lang.Trans(str);
            // Integer division drops the remainder, so a CostTime of 150 shows 2 minutes.
            int timeM = template.CostTime / 60;
            m_recieveInfoText.Text = DogSE.Library.Util.Lang.TransFormat("施工时间:{0}分钟", timeM);
            m_recieveInfoTextEx.Text = DogSE.Library.Util.Lang.TransFormat(" 可获得收益:{0}份", m_oresNum);
            if (m_resIds != null)
            {
                // Fills at most oreCount slots; a resource id with no template leaves that slot's
                // previous image in place.
                for (int i = 0; i < Math.Min(m_resIds.Length, oreCount); i++)
                {
                    IResouceTemplate res = Templates.GetResouceTemplate(m_resIds[i]);
                    if (res != null)
                    {
                        m_ores[i].Image = FContent.LoadImage(m_basePath2 + res.IconId + ".png");
                    }
                }
                // Slots past the received ids are cleared; with two ids, slot 2 gets a null image
                // and OnDraw skips it.
                for (int i = Math.Min(m_resIds.Length, oreCount); i < oreCount; i++)
                {
                    m_ores[i].Image = null;
                }
            }
        }
        /// <summary>
        /// Maps the pair of selections to a project id, with three ids per tile: tile 1 with levels
        /// 5, 6 and 7 gives 1, 2 and 3, tile 2 with level 6 gives (2 - 1) * 3 + 2 = 5, and tile 4
        /// with level 7 gives 12.
        /// </summary>
        private int GetProjectId()
        {
            return (m_selectIndex - 1) * 3 + (m_selectIndex2 - 4);
        }
        /// <summary>
        /// Enables the confirm button only when the project's depth, pick and detonator
        /// requirements are all met, and shows a red message for the first unmet one.
        /// </summary>
        private void CheckOk()
        {
            int index = this.GetProjectId();
            // The warning is hidden and reset to white first, so a condition met since the last
            // frame clears its message.
            m_needMinDepthText.IsVisval = false;
            m_needMinDepthText.FontColor = Color.white;
            ProjectTypeTemplate template = Templates.GetProjectTypeTemplate(index);
            // With no template for the id, the button's enabled state is left as it was.
            if (template != null)
            {
                bool ok = true;
                if (template.MinDigDepth > GameCenter.Controller.Model.MiningMap.MaxMiningDepth)
                {
                    ok = false;
                    m_needMinDepthText.Text = DogSE.Library.Util.Lang.Trans("要求:挖掘深度达到" + template.MinDigDepth + "！");
                    m_needMinDepthText.FontColor = ProgressBarExtend.GetColor(DefaultColor.资源不足红色);
                    m_needMinDepthText.IsVisval = true;
                }
                // The ok guard keeps only the first failed check's message: depth is checked
                // before picks, and picks before detonators.
                if (template.CostMiningPickNum > GameCenter.Controller.Model.MiningMap.MiningPickNum && ok)
                {

                    ok = false;
                    m_needMinDepthText.Text = DogSE.Library.Util.Lang.Trans("矿镐耐久度不足！");
                    m_needMinDepthText.FontColor = ProgressBarExtend.GetColor(DefaultColor.资源不足红色);
                    m_needMinDepthText.IsVisval = true;
                }
                if (template.CostDetonatorNum > GameCenter.Controller.Model.Res.Detonator && ok)
                {
                    ok = false;
                    m_needMinDepthText.Text = DogSE.Library.Util.Lang.Trans("雷管数量不足！");
                    m_needMinDepthText.FontColor = ProgressBarExtend.GetColor(DefaultColor.资源不足红色);
                    m_needMinDepthText.IsVisval = true;
                }
                m_okBtn.IsEnable = ok;
            }

        }

    }
}
