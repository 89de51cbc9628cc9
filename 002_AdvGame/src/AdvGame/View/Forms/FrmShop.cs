/*
 * Runs the in-game shop window with two tabs: an item list built from shop templates flagged as
 * in-shop, and a list of shop activities built from the player's activity records. Two scrolling
 * list views call back into the form for row count, per-row update and per-row draw. Item rows
 * reuse a pool of CShopItemButton objects by index: each frame the row's template is bound to its
 * button and the button is repositioned, and clicking a button requests a purchase of one unit of
 * that template. Activity sync events from the controller feed AddActive, which merges records
 * into m_activeList. Each update also decides whether the reward hint is visible.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO.Compression;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.GameActive;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Logic.Controller;
using DogSE.Library.Log;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using AdvGame.View.Components;
using UnityEngine;
using Color = UnityEngine.Color;
using Rect = UnityEngine.Rect;
using AdvGame.View.Forms.Shop;
using Debug = UnityEngine.Debug;

namespace AdvGame.View.Forms
{
    class CShopItemButton : CButtomZoom2
    {
        /// <summary>
        /// Rebound by the list every frame; GetTemplate returns it to the click handler for the
        /// purchase request.
        /// </summary>
        ShopTemplate m_template;
        CImage m_yuanBao;
        CAnimation aniBlink;
        CAnimation aniRedBlink;

        /// <summary>
        /// FlashGold 1 adds the blink animation and 2 the red star; each is created at most once
        /// per button, and nothing here sets it back to null.
        /// </summary>
        public void SetTemplate(ShopTemplate template)
        {
            m_template = template;
            if (m_template.FlashGold == 1 && this.aniBlink == null)
            {
                this.aniBlink = new CAnimation(this.Parent, "blink", 23, 1150, AdvGame.FScene.Content.FContent.PATH_UI + "商店/", 120, 4);
                this.aniBlink.Scale = new Vector2(0.7f, 0.7f);
            }
            if (m_template.FlashGold == 2 && this.aniRedBlink == null)
            {
                this.aniRedBlink = new CAnimation(this.Parent, "RedStar", 23, 1150, AdvGame.FScene.Content.FContent.PATH_UI + "商店/", 120, 4);
                this.aniRedBlink.Scale = new Vector2(0.7f, 0.7f);
            }
        }

        /// <summary>
        /// The price button image comes from the base class; the currency icon is a child at offset
        /// (8, 14).
        /// </summary>
        public CShopItemButton(FrmBase frm)
            : base(frm, FContent.LoadImage(FContent.PATH_UI + "商店/价格按钮_03.png"),null,0)
        {
            m_yuanBao = new CImage(frm);
            m_yuanBao.Image = FContent.LoadImage(FContent.PATH_UI + "商店/血钻.png");

            ProgressBarExtend.SetXY(m_yuanBao, 8, 14);
            AddChild(m_yuanBao);
        }

        protected override void OnUpdate(int milliseconds)
        {
            if (this.aniBlink != null)
            {
                this.aniBlink.Update(milliseconds);
            }
            if (this.aniRedBlink != null)
            {
                this.aniRedBlink.Update(milliseconds);
            }
            base.OnUpdate(milliseconds);
        }

        /// <summary>
        /// Price text and animations are drawn after the button image, so they sit on top of it.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);

            // Absolute screen position is the button's own offset plus its parent form's position.
            float px = this.X + this.Parent.X;
            float py = this.Y + this.Parent.Y;

            // Half the extra size added by the zoom scale: a 200-wide image at scale 1.1 gives 200
            // * 0.1 / 2 = 10, and the text is moved left by that amount.
            float wAdd = (m_normal.Width * (m_currentScale - 1)) / 2;
            float hAdd = (m_normal.Height * (m_currentScale - 1)) / 2;

            // The graphics scale state is saved here and restored at the end, so drawing after
            // this button is not left scaled.
            float scale = g.Scale;
            Rect? scaleReference = g.ScaleReference;
            g.Scale = this.CurrentScale;
            g.ScaleReference = new Rect(this.Parent.X + this.X, this.Parent.Y + this.Y, m_normal.Width, m_normal.Height);
            var vec = this.CurrentScale * Vector2.one;
            string text = this.m_template.ShopPrice.ToString();
            int txt_px = 70;
            int txt_py = 15;
            // A four-digit price such as 1280 is moved to offset (60, 22) and shrunk to 0.8 of the
            // current scale; other lengths use (70, 15) at full scale.
            if (text.Length == 4)
            {
                txt_px = 60;
                txt_py = 22;
                vec = this.CurrentScale * new Vector2(0.8f, 0.8f);
            }
            // Digit glyphs come from the static FrmShop.m_numberImage1, which is filled in the
            // FrmShop constructor.
            g.ImageText(text, px + txt_px - wAdd, py + txt_py - hAdd, FrmShop.m_numberImage1, 0, new Color?(Color.white), new Color?(Color.white), -14, new Vector2?(vec));

            if (this.aniBlink != null)
            {
                AdvGame.View.Components.ProgressBarExtend.SetXY(this.aniBlink, this.X - 410, this.Y - 40);
                this.aniBlink.Draw(g);
            }
            if (this.aniRedBlink != null)
            {
                AdvGame.View.Components.ProgressBarExtend.SetXY(this.aniRedBlink, this.X - 410, this.Y - 40);
                this.aniRedBlink.Draw(g);
            }
            g.Scale = scale;
            g.ScaleReference = scaleReference;
        }

        internal ShopTemplate GetTemplate()
        {
            return m_template;
        }
    }

    /// <summary>
    /// Shop form. The first tab is the selected one when the form is built, and a tab's IsEnable is
    /// false while it is selected.
    /// </summary>
    public class FrmShop : FrmBase
    {
         C3Panel m_panel;
        CShopItemButton[] m_items;
        CButtonZoom m_tab1;
        CButtonZoom m_tab2;
        CDataListView m_dataList;
        CDataListView m_dataListForActive;
        CButtonZoom m_btnRecharge;

        FImage m_itemBg;
        FImage m_itemOff;
        CImage m_hit;

        CTextArea m_textArea;

        ShopTemplate[] m_drawTemplate;

        /// <summary>
        /// Static so CShopItemButton can draw prices; holds '+' and the digits 0-9, and is rebuilt
        /// each time a FrmShop is constructed.
        /// </summary>
        internal static Dictionary<char, FImage> m_numberImage1;//商品上+
        Dictionary<char, FImage> m_numberImage2;

        /// <summary>
        /// One entry per distinct activity, keyed by template id plus start and end calendar dates;
        /// see AddActive.
        /// </summary>
        List<ShopActive> m_activeList;

        UnityEngine.Color m_titleColor = new UnityEngine.Color(0.23137255f, 0.078431375f, 0.15686275f);

        UnityEngine.Color m_leftDayColor = new UnityEngine.Color(0.972549f, 0.8784314f, 0.078431375f);
        UnityEngine.Color m_textColor = new UnityEngine.Color(0.25882354f, 0.16470589f, 0.09019608f);
        public override FrmType Type
        {
            get { return FrmType.Center; }
        }

        public override string[] UsingImageRoot
        {
            get { return new[] { FContent.PATH_UI + "商店" }; }
        }

        public FrmShop(Game game)
            : base(game)
        {
          
            m_activeList = new List<ShopActive>();

            m_btnRecharge = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "商店/充值_03.png"), null);
            m_btnRecharge.X = 530;
            m_btnRecharge.Y = 180;
            m_btnRecharge.Click += (s, e) => {
                Game.FrmRechargeRecords.Show();
            };
            


            m_panel = new C3Panel(this,
                FContent.LoadImage(FContent.PATH_UI + "商店/商店底_02.png"),
                FContent.LoadImage(FContent.PATH_UI + "商店/商店底_03.png"),
                FContent.LoadImage(FContent.PATH_UI + "商店/商店底_04.png")
                );

            m_panel.Y = 160;
            // The panel runs from y 160 down to 150 above the bottom edge: with a logic height of
            // 1280 it is 1280 - 160 - 150 = 970 tall.
            m_panel.Height = Game.LOGIC_HEIGHT - m_panel.Y - 150;

            m_itemBg = FContent.LoadImage(
                FContent.PATH_UI + "商店/商店底板_03.png"
                );
            m_itemOff = FContent.LoadImage(
                FContent.PATH_UI + "商店/特价_03.png"
                );



            m_numberImage1 = new Dictionary<char, FImage>();
            m_numberImage1['+'] = FContent.LoadImage(FContent.PATH_UI + "商店/加.png");

            m_numberImage2 = new Dictionary<char, FImage>();
            m_numberImage2['$'] = FContent.LoadImage(FContent.PATH_UI + "商店/钱.png");


            // i.ToString()[0] gives the character '0' to '9', which is mapped to image "{i}_1.png"
            // or "{i}_2.png".
            for (int i = 0; i < 10; i++)
            {
                m_numberImage1[i.ToString()[0]] = FContent.LoadImage(FContent.PATH_UI + string.Format("商店/{0}_1.png", i));
                m_numberImage2[i.ToString()[0]] = FContent.LoadImage(FContent.PATH_UI + string.Format("商店/{0}_2.png", i));
            }

            m_tab1 = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "商店/道具2.png"), FContent.LoadImage(FContent.PATH_UI + "商店/道具1.png"));
            m_tab1.X = 26;
            // Aligns the tab's bottom edge with y 228 whatever the image height.
            m_tab1.Y = 228 - m_tab1.Bounds.height;
            m_tab1.IsEnable = false;
            // Selecting the item tab swaps which tab is enabled, shows the item list, hides the
            // activity list and rebuilds the filtered template array.
            m_tab1.Click += (s, e) =>
            {
                m_tab2.IsEnable = true;
                m_tab1.IsEnable = false;
                m_dataList.IsVisval = true;
                m_dataListForActive.IsVisval = false;
                m_drawTemplate = Templates.ShopTemplate
                    .Where((X) => { return X.IsInShop; })
                    .ToArray();

                Debug.Log(Templates.ShopTemplate.Count + " shop count " + m_drawTemplate.Length);
            };

            m_tab2 = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "商店/礼包2.png"), FContent.LoadImage(FContent.PATH_UI + "商店/礼包1.png"));
            m_tab2.X = 210;
            m_tab2.Y = 228 - m_tab2.Bounds.height;
            m_tab2.IsEnable = true;
            m_tab2.Click += (s, e) =>
            {
                m_tab2.IsEnable = false;
                m_tab1.IsEnable = true;
                m_dataList.IsVisval = false;
                m_dataListForActive.IsVisval = true;

                // The item list is hidden on this tab, and an empty array makes its row count 0.
                m_drawTemplate = new ShopTemplate[0];
            };

            // Reward hint placed to the right of the second tab; OnUpdate sets its visibility
            // every frame.
            m_hit = ProgressBarExtend.CreateImage2(this, FContent.PATH_UI + "商店/hint.png", m_tab2.X + 140, m_tab2.Y - 8);
            m_hit.IsVisval = false;

            m_dataList = new CDataListView(this);
            // A null template array counts as zero rows.
            m_dataList.GetDataLength = () =>
            {
                if (m_drawTemplate == null)
                    return 0;

                return m_drawTemplate.Length;
            };

            m_dataList.UpdataData += new Action<int, int, float, float>(UpdateItem);
            m_dataList.DrawData += new Action<FGraphics, float, float, int>(DrawItem);
            m_dataList.EnableMoveFixedY = true;
            m_dataList.ColumnShowCount = 1;

            m_dataList.X = 48;
            m_dataList.Y = 332;
            m_dataList.DataSize = new Vector2(628, 180);

            // Visible area height is the panel height minus 260, for example 970 - 260 = 710, and
            // each row is 628 by 180.
            var v2 = new Vector2(628, m_panel.Height - 260);
            m_dataList.InputSize = v2;
            m_dataList.DrawSize = v2;

            m_dataList.ScrollTriggerDistance = 5;
            m_dataList.SpeedTimes = -10;
            m_dataList.ScrollSpeed = 2.5f;
            m_dataList.ScrollSpeedx2 = 6;


            m_dataListForActive = new CDataListView(this);
            m_dataListForActive.GetDataLength = () =>
            {
                return GetActiveCount();
            };

            m_dataListForActive.UpdataData += new Action<int, int, float, float>(UpdateItemForActive);
            m_dataListForActive.DrawData += new Action<FGraphics, float, float, int>(DrawItemForActive);
            m_dataListForActive.EnableMoveFixedY = true;
            m_dataListForActive.ColumnShowCount = 1;

            m_dataListForActive.X = 48;
            m_dataListForActive.Y = 332;
            m_dataListForActive.DataSize = new Vector2(628, 180);
            // The activity list reuses the item list's draw size for both input and draw, so both
            // tabs scroll in the same area.
            m_dataListForActive.InputSize = v2 = m_dataList.DrawSize;
            m_dataListForActive.DrawSize = v2 = m_dataList.DrawSize;

            m_dataListForActive.ScrollTriggerDistance = 5;
            m_dataListForActive.SpeedTimes = -10;
            m_dataListForActive.ScrollSpeed = 2.5f;
            m_dataListForActive.ScrollSpeedx2 = 6;
            m_dataListForActive.IsVisval = false;

            // One button per shop template in total, and the filtered array is a subset of those
            // templates, so every filtered index has a button.
            m_items = new CShopItemButton[Templates.ShopTemplate.Count];

            for (int i = 0; i < m_items.Length; i++)
            {
                m_items[i] = new CShopItemButton(this);
                m_items[i].Tag = i;
                // Buys one unit of the template last bound to this button by UpdateItem or
                // DrawItem.
                m_items[i].Click += (s, e) =>
                {
                    var sio = s as CShopItemButton;
                    GameCenter.Controller.GameStore.BuyGoodsRequest(sio.GetTemplate().Id, 1);
                };
            }

            m_textArea = new CTextArea(this, 110);
            m_textArea.Width = 300;
            m_textArea.AllowMultiLine = true;
            m_textArea.AutoWidth = false;
            m_textArea.FontColor = new UnityEngine.Color(0.25490198f, 0.16078432f, 0.08627451f);

            // Matches the initially selected item tab.
            m_drawTemplate = Templates.ShopTemplate
                .Where((X) => { return X.IsInShop; }).ToArray();


            // On a full sync, every shop-visible record goes through AddActive; records whose
            // template is missing are logged and skipped.
            GameCenter.Controller.GameActive.SyncActiveResult += (s, e) =>
            {
                foreach (ActiveRecord record in GameCenter.Controller.Model.Player.ActiveRecords)
                {
                    ActiveTemplate temp = Templates.GetActiveTemplate(record.TemplateId);

                    if (temp == null)
                    {
                        Logs.Error("not find shop active template :{0}", record.TemplateId);
                        continue;
                    }

                    if (!temp.IsShowInShop)
                        continue;

                    AddActive(record);
                }
            };

            // A single-activity sync or a reward result passes the changed record to AddActive,
            // which updates an existing entry or adds a new one.
            GameCenter.Controller.GameActive.SyncSingleActiveResultEvent += (s, e) =>
            {
                AddActive(e.Active);
            };

            GameCenter.Controller.GameActive.GetActiveRewardResultEvent += (s, e) =>
            {
                AddActive(e.Active);
            };
        }

        protected override void OnShowed()
        {
            // Notifies the store controller each time the form has been shown.
            GameCenter.Controller.GameStore.OpenGameStoreForm();
            base.OnShowed();
        }

        protected override void OnUpdate(int milliseconds)
        {
         
         


            // Activity entries only advance their own timers while the activity tab is visible.
            if (m_dataListForActive.IsVisval)
            {

                foreach (ShopActive active in m_activeList)
                {
                    active.Update(milliseconds);
                }
            }

            m_tab1.Update(milliseconds);
            m_tab2.Update(milliseconds);
            m_btnRecharge.Update(milliseconds);
            m_dataList.Update(milliseconds);
            m_dataListForActive.Update(milliseconds);

            m_hit.IsVisval = CanGetActiveReward();
        }


        /// <summary>
        /// Returns true at the first entry that can be received; an empty list gives false.
        /// </summary>
        public bool CanGetActiveReward()
        {
            foreach (ShopActive a in m_activeList)
            {
                if (a.CanRecive())
                    return true;
            }

            return false;
        }

        protected override void OnDraw(FGraphics g)
        {
            // The selected tab has IsEnable false and is drawn last, so it overlaps the other tab.
            if (m_tab1.IsEnable)
            {
                m_tab1.Draw(g);
                m_tab2.Draw(g);
            }
            else
            {
                m_tab2.Draw(g);
                m_tab1.Draw(g);
            }

            // The panel is drawn after the tabs, so it covers their lower part between y 160 and
            // 228.
            m_panel.Draw(g);
            m_dataList.Draw(g);
            m_dataListForActive.Draw(g);
            m_btnRecharge.Draw(g);
            m_hit.Draw(g);
        }

        /// <summary>
        /// Binds the row's template to the button at the same index. Button coordinates are
        /// relative to the form, so the form position is subtracted from the row position plus
        /// (446, 70).
        /// </summary>
        private void UpdateItem(int index, int time, float px, float py)
        {
            if (m_drawTemplate == null)
                return;

            CShopItemButton b = m_items[index];
            b.SetTemplate(m_drawTemplate[index]);
            b.X = px + 446 - this.X;
            b.Y = py + 70 - this.Y;
            b.Update(time);
        }

        /// <summary>
        /// The row count comes from GetActiveCount, which counts records rather than list entries,
        /// so an index can fall outside m_activeList and is skipped.
        /// </summary>
        private void UpdateItemForActive(int index, int time, float px, float py)
        {
            if (index >= 0 && index < m_activeList.Count)
            {
                m_activeList[index].ResetPosition(px, py);
            }
        }

        private void DrawItem(FGraphics g, float px, float py, int index)
        {
            if (m_drawTemplate == null)
                return;

            var temp = m_drawTemplate[index];
            CShopItemButton btn = m_items[index];
            btn.SetTemplate(temp);

            px += 0;
            py += 0;

            g.Draw(m_itemBg, px, py);
                                 
            if (temp.IsSpecialPrice)
            {                        
                g.Draw(m_itemOff,
                    px,
                    py
                    );
            }

            // Appends "+Num" only when Num is positive: a name "X" with Num 5 gives "X+5", and
            // with Num 0 gives "X".
            string name = string.Format("{0}{1}", temp.Name, temp.Num <= 0 ? string.Empty : "+" + temp.Num);

            var nameSize = FGraphics.MeasureString(name);

            g.Text(name, px + 160, py + 26, new Color(0.21568628f, 0.05490196f, 0.14509805f));//标题

            // The daily purchase limit text starts 10 pixels after the measured name width.
            if (temp.LimitBuyNum > 0)
            g.Text(string.Format("(今天限购数量{0}个)", temp.LimitBuyNum),
                px + 160 + nameSize.x + 10, py + 26,
                new Color(0.972549f, 0.8784314f, 0.05490196f));

            
            string text = temp.Describes;

            // One text area is shared by all rows, so its text and position are reset before each
            // row is drawn.
            m_textArea.Text = text;
            m_textArea.X = px + 143;
            m_textArea.Y = py + 76;

            m_textArea.Draw(g);

            // IconId is a string; int.Parse throws a FormatException if it is not numeric. The
            // icon is centred on (76, 72) within the row.
            FImage img = FContent.TryLoadIcon(int.Parse(temp.IconId), IconType.Normal);

            if (img != null)
                g.Draw(img,
                    px + 76 - img.Width / 2,
                    py + 72 - img.Height / 2
                    );

            // Repositioned at draw time, since the row may have scrolled since UpdateItem ran.
            btn.X = px +446 - X;
            btn.Y = py + 70 - Y;
            btn.Draw(g);
        }

        private void DrawItemForActive(FGraphics g, float px, float py, int index)
        {
            if (index >= 0 && index < m_activeList.Count())
            {
                m_activeList[index].Draw(g);
            }
        }

        /// <summary>
        /// Counts records whose template exists and is shown in the shop; null records give 0.
        /// </summary>
        private int GetActiveCount()
        {
            int ret = 0;
            if (GameCenter.Controller.Model.Player.ActiveRecords != null)
            {
                foreach (ActiveRecord record in GameCenter.Controller.Model.Player.ActiveRecords)
                {
                    
                    ActiveTemplate temp = Templates.GetActiveTemplate(record.TemplateId);
                    if(temp != null && temp.IsShowInShop)
                        ret++;
                }
            }

            return ret;
        }

        /// <summary>
        /// Ignores records without a template or not shown in the shop. Matches an existing entry
        /// by template id and the date parts of start and end, so times of day do not matter.
        /// </summary>
        private void AddActive(ActiveRecord active)
        {
           
            ActiveTemplate a = Templates.GetActiveTemplate(active.TemplateId);
            if (a == null)
                return;

            if (!a.IsShowInShop)
                return;

            ShopActive sp = m_activeList.FirstOrDefault((o) =>
            {
                return o.GetActive().TemplateId == active.TemplateId &&
                    o.GetActive().StartDateEx.Date == active.StartDateEx.Date &&
                    o.GetActive().EndDateEx.Date == active.EndDateEx.Date;
            });

            if (sp == null)
            {
               
                // A new entry is skipped when it has not been triggered and its template hides
                // untriggered activities; an existing entry is updated whatever its trigger state.
                if (!active.HasTrigged && a.NoneActiveNotShow)
                    return;

                ShopActive b = new ShopActive(this, active);
                m_activeList.Add(b);
            }
            else
            {
                sp.UpdateActionStatus(active);
            }
        }
    }
}
