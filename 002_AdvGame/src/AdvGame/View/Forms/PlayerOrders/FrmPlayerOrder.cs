/*
 * Shows a full-screen ranking form with three tabs, each backed by its own scrolling list of
 * player rows. Controller events rebuild the three dictionaries of Order rows from the player
 * model, using keys that start at 1. The list views ask for rows by zero-based index, and
 * DrawOrders and UpdateItem map that index to a key in whichever list is visible. Each Order lays
 * out its own background, top-three badge, texts and a view button that opens the player's heroes
 * dialog. The back button goes to one of two forms depending on returnWhere.
 */
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using Adventure.Client.Entity.Common;
using Adventure.Client.Logic.Controller.PlayerOrder;
using System;
using System.Collections.Generic;
using DogSE.Library.Util;
using AdvGame.FScene.Input;
using Adventure.Client.Entity.PlayerOrders;
using UnityEngine;

namespace AdvGame.View.Forms.PlayerOrders
{
    internal class FrmPlayerOrder : FrmRecordClient
    {
        /// <summary>
        /// Read only by the back button. A value of 1 shows FrmFengShen and resets this to 0; any
        /// other value shows FrmMyBase.
        /// </summary>
        public int returnWhere = 0;
        /// <summary>
        /// Root folder for every image this form loads; UsingImageRoot also returns it.
        /// </summary>
        private string baseFolder = FScene.Content.FContent.PATH_UI + "排行榜/";
        /// <summary>
        /// Shared by all four header labels; Order keeps its own copy of the same colour for its
        /// row texts.
        /// </summary>
        private Color textColor = new Color(0.3372549f, 0.2941176f, 0.1058824f);
        /// <summary>
        /// 实力榜
        /// </summary>
        Dictionary<int, Order> orderList1 = new Dictionary<int, Order>();
        /// <summary>
        /// 好友实力
        /// </summary>
        Dictionary<int, Order> orderList2 = new Dictionary<int, Order>();
        /// <summary>
        /// 封神之阶
        /// </summary>
        Dictionary<int, Order> orderList3 = new Dictionary<int, Order>();
        //页面显示
        C3Panel m_panel;
        /// <summary>
        /// The disabled tab marks the active one. Each click handler disables its own tab and
        /// enables the other two, keeping exactly one tab disabled.
        /// </summary>
        CButtomZoom2 m_tab1;
        CButtomZoom2 m_tab2;
        CButtomZoom2 m_tab3;
        /// <summary>
        /// Label images placed on the tabs. They are assigned and attached again on every InitForm
        /// call.
        /// </summary>
        CImage m_tabFont1;
        CImage m_tabFont2;
        CImage m_tabFont3;
        CImage m_titleTagImg;
        CImage m_title;
        CImage m_hpImg;
        CTextArea m_titleIndexText;
        CTextArea m_titleNameText;
        CTextArea m_titleLevelText;
        CTextArea m_titleHpText;
        /// <summary>
        /// The three lists sit at the same position. Visibility decides which list is updated and
        /// drawn, and which dictionary DrawOrders and UpdateItem read.
        /// </summary>
        CDataListView m_listView1;
        CDataListView m_listView2;
        CDataListView m_listView3;
        CButtonZoom backBtn;
        public override FrmType Type
        {
            get
            {
                return FrmType.FillScreen;
            }
        }
        public override WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.PlayerOrder;
            }
        }
        /// <summary>
        /// Builds the controls first, then subscribes one handler per ranking event. Each handler
        /// clears its dictionary and refills it from the matching model list. Keys run 1..n while
        /// each Order gets the zero-based position. For example, the third item is stored under key
        /// 3 with Order index 2, and the Order turns that back into rank 3.
        /// </summary>
        public FrmPlayerOrder(Game game)
            : base(game)
        {
            InitForm();
            GameCenter.Controller.PlayerOrder.PlayerOrdersEvent += (s, e) =>
            {
                orderList1.Clear();
                // Keys start at 1 so they match id = index + 1 in DrawOrders and UpdateItem.
                // Starting at 0 would shift every row by one and hide the last entry.
                int index = 1;
                foreach (var item in GameCenter.Controller.Model.Player.PlayerOrdersData1)
                {
                    // A new Order row is built for every entry on each event, so the row's rank,
                    // texts and button state always come from the latest data.
                    Order order = new Order(this, item, index - 1);
                    orderList1[index] = order;
                    index++;
                }
            };
            GameCenter.Controller.PlayerOrder.FriendOrdersEvent += (s, e) =>
            {
                orderList2.Clear();
                int index = 1;
                foreach (var item in GameCenter.Controller.Model.Player.PlayerOrdersData2)
                {
                    Order order = new Order(this, item, index - 1);
                    orderList2[index] = order;
                    index++;
                }
            };
            GameCenter.Controller.PlayerOrder.FSOrdersEvent += (s, e) =>
            {
                orderList3.Clear();
                int index = 1;
                foreach (var item in GameCenter.Controller.Model.Player.PlayerOrdersFS)
                {
                    Order order = new Order(this, item, index - 1);
                    orderList3[index] = order;
                    index++;
                }
            };
        }
        /// <summary>
        /// Each control is created only when its field is still null, but positions, texts and list
        /// settings are recomputed on every call, so calling this again refreshes the layout.
        /// firstShowID picks the starting tab: 0 for the first list, 1 for the second, 2 for the
        /// third. Any other value leaves every list hidden and every tab enabled.
        /// </summary>
        public void InitForm(int firstShowID = 0)
        {
            if (m_panel == null)
                m_panel = new C3Panel(this, FContent.LoadImage(baseFolder + "di_01.png"),
                    FContent.LoadImage(baseFolder + "di_02.png"), FContent.LoadImage(baseFolder + "di_03.png"));
            // Panel height is the sum of its three image slices, and the panel is centred on the
            // logical screen. For example, slices of 100, 400 and 100 give 600, so Y =
            // (LOGIC_HEIGHT - 600) / 2.
            m_panel.Height = m_panel.Top.Height + m_panel.Center.Height + m_panel.Bottom.Height;
            ProgressBarExtend.SetXY(m_panel, (Game.LOGIC_WIDTH - m_panel.Center.Width) / 2,
                (Game.LOGIC_HEIGHT - m_panel.Height) / 2);

            if (m_titleTagImg == null)
            {
                m_titleTagImg = new CImage(this);
                m_titleTagImg.Image = FContent.LoadImage(baseFolder + "排行榜奖杯文字_01.png");
            }
            ProgressBarExtend.SetXY(m_titleTagImg, m_panel.X + 172, m_panel.Y - 15);

            if (m_tab1 == null)
            {
                m_tab1 = new CButtomZoom2(this, FContent.LoadImage(baseFolder + "好友2_01.png"), FContent.LoadImage(baseFolder + "好友1_01.png"));
                // The handler is attached only when the tab is first created, so repeated InitForm
                // calls do not stack extra handlers.
                m_tab1.Click += (s, e) =>
                {
                    m_listView1.IsVisval = true;
                    m_listView2.IsVisval = false;
                    m_listView3.IsVisval = false;
                    m_tab1.IsEnable = false;
                    m_tab2.IsEnable = true;
                    m_tab3.IsEnable = true;
                };
            }
            // The three tabs share one Y and are placed at fixed X offsets from the panel's left
            // edge.
            m_tab1.X = m_panel.X + 80 + 2;
            m_tab1.Y = m_panel.Y + m_panel.Top.Height - 107;
            m_tab1.IsEnable = false;
            // Unlike the tab itself, the label image is created and added as a child on every call
            // to InitForm.
            m_tabFont1 = ProgressBarExtend.CreateImage(this, FContent.LoadImage(baseFolder + "战力榜.png"), 50, 7);
            m_tab1.AddChild(m_tabFont1);

            if (m_tab2 == null)
            {
                m_tab2 = new CButtomZoom2(this, FContent.LoadImage(baseFolder + "好友2_01.png"), FContent.LoadImage(baseFolder + "好友1_01.png"));
                m_tab2.Click += (s, e) =>
                {
                    m_listView1.IsVisval = false;
                    m_listView2.IsVisval = true;
                    m_listView3.IsVisval = false;
                    m_tab1.IsEnable = true;
                    m_tab2.IsEnable = false;
                    m_tab3.IsEnable = true;
                };
            }
            m_tab2.X = m_panel.X + 80 + 187 + 2 - 6;
            m_tab2.Y = m_panel.Y + m_panel.Top.Height - 107;
            m_tab2.IsEnable = true;
            m_tabFont2 = ProgressBarExtend.CreateImage(this, FContent.LoadImage(baseFolder + "好友战力.png"), 40, 7);
            m_tab2.AddChild(m_tabFont2);
            if (m_tab3 == null)
            {
                m_tab3 = new CButtomZoom2(this, FContent.LoadImage(baseFolder + "好友2_01.png"), FContent.LoadImage(baseFolder + "好友1_01.png"));
                m_tab3.Click += (s, e) =>
                {
                    m_listView1.IsVisval = false;
                    m_listView2.IsVisval = false;
                    m_listView3.IsVisval = true;
                    m_tab1.IsEnable = true;
                    m_tab2.IsEnable = true;
                    m_tab3.IsEnable = false;
                };
            }
            m_tab3.X = m_panel.X + 455 + 5 - 12;
            m_tab3.Y = m_panel.Y + m_panel.Top.Height - 107;
            m_tab3.IsEnable = true;
            m_tabFont3 = ProgressBarExtend.CreateImage(this, FContent.LoadImage(baseFolder + "封神之阶.png"), 40, 7);
            m_tab3.AddChild(m_tabFont3);

            if (m_title == null)
            {
                m_title = new CImage(this);
                m_title.Image = FContent.LoadImage(baseFolder + "顶部文字底_01.png");
            }
            // The header bar sits 66 below the tabs. All header labels and the header icon are
            // placed relative to it.
            ProgressBarExtend.SetXY(m_title, m_panel.X + 97, m_tab1.Y + 66);

            if (m_hpImg == null)
            {
                m_hpImg = new CImage(this);
                m_hpImg.Image = FContent.LoadImage(baseFolder + "战力.png");
                // The 0.7 scale matches the icon used in each Order row, so the header icon and
                // the row icons have the same size.
                m_hpImg.Scale = new Vector2(0.7f, 0.7f);
            }
            ProgressBarExtend.SetXY(m_hpImg, m_title.X + 322, m_title.Y);


            if (m_titleIndexText == null)
            {
                m_titleIndexText = new CTextArea(this);
            }
            m_titleIndexText.FontColor = textColor;
            m_titleIndexText.Text = Lang.Trans("排名.排名");
            // Centres the label vertically in a 34-high header band. For example, a text height of
            // 20 gives an offset of (34 - 20) / 2 = 7.
            ProgressBarExtend.SetXY(m_titleIndexText, m_title.X + 5, m_title.Y + (34 - m_titleIndexText.GetTextHeight()) / 2);

            if (m_titleNameText == null)
            {
                m_titleNameText = new CTextArea(this);
            }
            m_titleNameText.FontColor = textColor;
            m_titleNameText.Text = Lang.Trans("排名.玩家名字");
            // The other header labels reuse this Y so that all four share one line. This means the
            // index label must be placed first.
            ProgressBarExtend.SetXY(m_titleNameText, m_title.X + 93, m_titleIndexText.Y);


            if (m_titleLevelText == null)
            {
                m_titleLevelText = new CTextArea(this);
            }
            m_titleLevelText.FontColor = textColor;
            m_titleLevelText.Text = Lang.Trans("排名.等级");
            ProgressBarExtend.SetXY(m_titleLevelText, m_title.X + 232, m_titleIndexText.Y);

            if (m_titleHpText == null)
            {
                m_titleHpText = new CTextArea(this);
            }
            m_titleHpText.FontColor = textColor;
            m_titleHpText.Text = Lang.Trans("排名.战斗力");
            ProgressBarExtend.SetXY(m_titleHpText, m_hpImg.X + m_hpImg.Image.Width - 10, m_titleIndexText.Y);

            if (m_listView1 == null)
            {
                m_listView1 = new CDataListView(this);
                m_listView1.IsVisval = true;
            }
            // Drawing and input areas share one size: the logical width minus 140, and the panel
            // height minus 440.
            m_listView1.DrawSize = m_listView1.InputSize = new Vector2(Game.LOGIC_WIDTH - 140, m_panel.Height - 440);
            m_listView1.ColumnShowCount = 1;
            // The row count comes straight from the dictionary. A list shows nothing until its
            // ranking event has filled the dictionary.
            m_listView1.GetDataLength = () =>
            {
                return orderList1.Count;
            };
            // All three lists share these two callbacks, which find their dictionary through list
            // visibility rather than through the list that called them.
            m_listView1.DrawData = DrawOrders;
            m_listView1.UpdataData = UpdateItem;
            m_listView1.EnableMoveFixedY = true;
            // The overscroll limit and the row height are both 75, which is one row.
            m_listView1.MAX_OVER_Y = 75;

            m_listView1.DataSize = new Vector2(m_listView1.DrawSize.x, 75);
            // Placed 15 left of the first tab and 120 below the tabs, at the same spot as the
            // other two lists.
            m_listView1.X = m_tab1.X - 15;
            m_listView1.Y = m_tab1.Y + 120;
            m_listView1.SpeedTimes = -10;
            
            m_listView1.EnableAnimation = true;
            m_listView1.ScrollTriggerDistance = 5;
            m_listView1.SpeedTimes = -10;
            m_listView1.ScrollSpeed = 2.5f;
            m_listView1.ScrollSpeedx2 = 6f;

            if (m_listView2 == null)
            {
                m_listView2 = new CDataListView(this);
                m_listView1.IsVisval = false;
            }
            m_listView2.DrawSize = m_listView2.InputSize = new Vector2(Game.LOGIC_WIDTH - 140, m_panel.Height - 440);
            m_listView2.ColumnShowCount = 1;
            m_listView2.GetDataLength = () =>
            {
                return orderList2.Count;
            };
            m_listView2.DrawData = DrawOrders;
            m_listView2.UpdataData = UpdateItem;
            m_listView2.EnableMoveFixedY = true;
            m_listView2.MAX_OVER_Y = 75;

            m_listView2.DataSize = new Vector2(m_listView2.DrawSize.x, 75);
            m_listView2.X = m_tab1.X - 15;
            m_listView2.Y = m_tab1.Y + 120;
            m_listView2.SpeedTimes = -10;

            m_listView2.EnableAnimation = true;
            m_listView2.ScrollTriggerDistance = 5;
            m_listView2.SpeedTimes = -10;
            m_listView2.ScrollSpeed = 2.5f;
            m_listView2.ScrollSpeedx2 = 6f;

            if (m_listView3 == null)
            {
                m_listView3 = new CDataListView(this);
                m_listView1.IsVisval = false;
            }
            m_listView3.DrawSize = m_listView3.InputSize = new Vector2(Game.LOGIC_WIDTH - 140, m_panel.Height - 440);
            m_listView3.ColumnShowCount = 1;
            m_listView3.GetDataLength = () =>
            {
                return orderList3.Count;
            };
            m_listView3.DrawData = DrawOrders;
            m_listView3.UpdataData = UpdateItem;
            m_listView3.EnableMoveFixedY = true;
            m_listView3.MAX_OVER_Y = 75;

            m_listView3.DataSize = new Vector2(m_listView3.DrawSize.x, 75);
            m_listView3.X = m_tab1.X - 15;
            m_listView3.Y = m_tab1.Y + 120;
            m_listView3.SpeedTimes = -10;

            m_listView3.EnableAnimation = true;
            m_listView3.ScrollTriggerDistance = 5;
            m_listView3.SpeedTimes = -10;
            m_listView3.ScrollSpeed = 2.5f;
            m_listView3.ScrollSpeedx2 = 6f;

            // The back button is created and positioned only once. Unlike the other controls, its
            // position is not recomputed on later calls.
            if (backBtn == null)
            {
                var btnbg = FContent.LoadImage(baseFolder + "BackButton.png");
                backBtn = new CButtonZoom(this, btnbg);
                ProgressBarExtend.SetXY(backBtn, m_panel.X + 100, m_panel.Y + m_panel.Height - btnbg.Height + 10);
                backBtn.Click += (s, e) =>
                {
                    // The reset makes a later open of this form return to FrmMyBase unless a
                    // caller sets returnWhere to 1 again.
                    if (returnWhere == 1)
                    {
                        returnWhere = 0;
                        Game.FrmFengShen.Show();
                    }
                    else
                    {
                        Game.FrmMyBase.Show();
                    }
                };
            }

            // Hides every list and enables every tab first, so exactly the chosen tab ends up
            // disabled with its list shown.
            m_listView1.IsVisval = m_listView2.IsVisval = m_listView3.IsVisval = false;
            m_tab1.IsEnable = m_tab2.IsEnable = m_tab3.IsEnable = true;
            switch (firstShowID)
            {
                case 0:
                    m_listView1.IsVisval = true;
                    m_tab1.IsEnable = false;
                    break;
                case 1:
                    m_listView2.IsVisval = true;
                    m_tab2.IsEnable = false;
                    break;
                case 2:
                    m_listView3.IsVisval = true;
                    m_tab3.IsEnable = false;
                    break;
            }
        }
        /// <summary>
        /// Hidden lists are skipped, so only the active list advances its scrolling and rows.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            backBtn.Update(milliseconds);
            m_panel.Update(milliseconds);
            m_tab1.Update(milliseconds);
            m_tab2.Update(milliseconds);
            m_tab3.Update(milliseconds);
            if (m_listView1.IsVisval)
            {
                m_listView1.Update(milliseconds);
            }
            if (m_listView2.IsVisval)
            {
                m_listView2.Update(milliseconds);
            }
            if (m_listView3.IsVisval)
            {
                m_listView3.Update(milliseconds);
            }
            m_titleTagImg.Update(milliseconds);
            m_title.Update(milliseconds);
            m_hpImg.Update(milliseconds);
            m_titleIndexText.Update(milliseconds);
            m_titleNameText.Update(milliseconds);
            m_titleLevelText.Update(milliseconds);
            m_titleHpText.Update(milliseconds);
        }
        /// <summary>
        /// Draws back to front. The lists come before the header images and labels, so those are
        /// painted over any row scrolled beneath them. The back button is drawn last.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            m_panel.Draw(g);
            m_tab1.Draw(g);
            m_tab2.Draw(g);
            m_tab3.Draw(g);
            if (m_listView1.IsVisval)
            {
                m_listView1.Draw(g);
            }
            if (m_listView2.IsVisval)
            {
                m_listView2.Draw(g);
            }
            if (m_listView3.IsVisval)
            {
                m_listView3.Draw(g);
            }
            m_titleTagImg.Draw(g);
            m_title.Draw(g);
            m_hpImg.Draw(g);
            m_titleIndexText.Draw(g);
            m_titleNameText.Draw(g);
            m_titleLevelText.Draw(g);
            m_titleHpText.Draw(g);
            backBtn.Draw(g);
        }
        /// <summary>
        /// The list view passes a zero-based index, which is turned into a dictionary key by adding
        /// 1. Each visible list is checked in turn, and with one visible list only its dictionary
        /// is read. If the key is missing, for example after a refresh that shortened the list,
        /// order stays null and nothing is updated.
        /// </summary>
        private void UpdateItem(int index, int milliseconds, float px, float py)
        {
            var id = index + 1;
            Order order = null;
            if (m_listView1.IsVisval)
            {
                orderList1.TryGetValue(id, out order);
            }
            if (m_listView2.IsVisval)
            {
                orderList2.TryGetValue(id, out order);
            }
            if (m_listView3.IsVisval)
            {
                orderList3.TryGetValue(id, out order);
            }
            if (order != null)
            {
                order.Update(milliseconds);
            }
        }
        /// <summary>
        /// The same Order object is drawn at whatever position the list scrolls it to. SetPosition
        /// runs before every draw, shifted 30 to the right of the slot's x, so its children follow
        /// the scroll.
        /// </summary>
        private void DrawOrders(FGraphics g, float x, float y, int index)
        {
            Order order = null;
            var id = index + 1;
            if (m_listView1.IsVisval)
            {
                orderList1.TryGetValue(id, out order);
            }
            if (m_listView2.IsVisval)
            {
                orderList2.TryGetValue(id, out order);
            }
            if (m_listView3.IsVisval)
            {
                orderList3.TryGetValue(id, out order);
            }
            if (order != null)
            {
                order.SetPosition(x + 30, y);
                order.Draw(g);
            }
        }

        /// <summary>
        /// Lists the image folders this form uses, which here is the single ranking folder.
        /// </summary>
        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { baseFolder };
            }
        }
    }
    //具体一条条数据
    public class Order : ComponentBase
    {
        private string baseFolder = FScene.Content.FContent.PATH_UI + "排行榜/";
        /// <summary>
        /// One-based rank: the constructor's zero-based index plus 1. It picks the badge image and
        /// decides whether the rank number is drawn.
        /// </summary>
        private int orderIndex;
        /// <summary>
        /// Kept so the view button's click handler can pass the row's current data to the heroes
        /// dialog.
        /// </summary>
        private PlayerOrderData order;
        private CImage backImg;
        private CImage tagImg;
        private CImage levelImg;
        private CImage hpImg;
        /// <summary>
        /// The view button image is loaded once per row and reused if InitForm runs again.
        /// </summary>
        private FImage btnImg;
        private CTextArea indexText;
        private CTextArea heroNameText;
        private CTextArea levelText;
        private CTextArea hpText;
        private CButtonZoom viewBtn;
        int tempY = 5;
        private Color textColor = new Color(0.3372549f, 0.2941176f, 0.1058824f);
        /// <summary>
        /// index is zero-based and becomes the rank inside InitForm.
        /// </summary>
        public Order(FrmBase parent, PlayerOrderData orderData, int index)
            : base(parent)
        {
            InitForm(orderData, index);
        }
        /// <summary>
        /// Stores the data and rank, and creates each child only when it is null, so the method can
        /// refill an existing row. Child positions come from the row's current X and Y. They are
        /// placeholders until SetPosition places the row in its list slot.
        /// </summary>
        public void InitForm(PlayerOrderData orderData, int index)
        {
            order = orderData;
            orderIndex = index + 1;
            if (backImg == null)
            {
                backImg = new CImage(Parent);
            }
            backImg.Image = FContent.LoadImage(baseFolder + "文字底_02.png");
            ProgressBarExtend.SetXY(backImg, X, Y + 6);

            // Only ranks 1 to 3 get a badge image. For other ranks tagImg stays null, and OnDraw
            // and SetPosition check for that.
            if (orderIndex == 1)
            {
                if (tagImg == null)
                {
                    tagImg = new CImage(Parent);
                }
                tagImg.Image = FContent.LoadImage(baseFolder + "第一_02.png");
            }
            else if (orderIndex == 2)
            {
                if (tagImg == null)
                {
                    tagImg = new CImage(Parent);
                }
                tagImg.Image = FContent.LoadImage(baseFolder + "第二_02.png");
            }
            else if (orderIndex == 3)
            {
                if (tagImg == null)
                {
                    tagImg = new CImage(Parent);
                }
                tagImg.Image = FContent.LoadImage(baseFolder + "第三_02.png");
            }
            if (tagImg != null)
                ProgressBarExtend.SetXY(tagImg, X, Y + 2);

            if (levelImg == null)
            {
                levelImg = new CImage(Parent);
            }
            levelImg.Image = FContent.LoadImage(baseFolder + "等级_02.png");
            // Centres the level icon in a 55-high row. For example, an icon height of 25 gives Y +
            // (55 - 25) / 2 = Y + 15.
            ProgressBarExtend.SetXY(levelImg, X + 239, Y + (55 - levelImg.Image.Height) / 2);

            if (hpImg == null)
            {
                hpImg = new CImage(Parent);
            }
            hpImg.Image = FContent.LoadImage(baseFolder + "战力.png");
            hpImg.Scale = new Vector2(0.7f, 0.7f);
            ProgressBarExtend.SetXY(hpImg, X + 305, Y + 5);

            if (indexText == null)
            {
                indexText = new CTextArea(Parent);
            }
            indexText.FontColor = textColor;
            indexText.Text = orderIndex.ToString();
            // Centres the rank number in a 55-wide, 42-high cell. For example, a text width of 15
            // gives X + 20.
            ProgressBarExtend.SetXY(indexText, X + (55 - indexText.Width) / 2, Y + (42 - indexText.GetTextHeight()) / 2);

            if (heroNameText == null)
            {
                heroNameText = new CTextArea(Parent);
                // The name column's width is set only when the label is created and does not grow
                // with the text.
                heroNameText.AutoWidth = false;
                heroNameText.Width = 150;
            }
            heroNameText.FontColor = textColor;
            heroNameText.Text = orderData.AlasName;
            // The name, level and HP texts all reuse indexText.Y as their line. This means
            // indexText must be placed before them, both here and in SetPosition.
            ProgressBarExtend.SetXY(heroNameText, X + 65, indexText.Y);
            if (levelText == null)
                levelText = new CTextArea(Parent);
            levelText.FontColor = textColor;
            levelText.Text = orderData.Level.ToString();
            // The level value starts 5 past the right edge of the level icon, so it depends on
            // levelImg being placed first.
            ProgressBarExtend.SetXY(levelText, levelImg.X + levelImg.Image.Width + 5, indexText.Y);

            if (hpText == null)
                hpText = new CTextArea(Parent);
            hpText.FontColor = textColor;
            hpText.Text = orderData.Hp.ToString();
            ProgressBarExtend.SetXY(hpText, hpImg.X + hpImg.Image.Width - 15, indexText.Y);

            if (btnImg == null)
                btnImg = FScene.Content.FContent.LoadImage(baseFolder + "查看_01.png");
            if (viewBtn == null)
            {
                viewBtn = new CButtonZoom(Parent, btnImg);
                // The handler reads the order field when it runs, not when it is attached, so it
                // shows whatever data the last InitForm stored.
                viewBtn.Click += (s, e) =>
                {
                    Parent.Game.FrmPlayerHerosView.InitForm(order);
                    Parent.Game.FrmPlayerHerosView.ShowDialog();
                };
            }
            ProgressBarExtend.SetXY(viewBtn, backImg.Image.Width, Y + 3);
            // Rows whose PlayerId is zero or negative get no usable view button. It is hidden,
            // disabled and skipped by OnUpdate and OnDraw.
            if (orderData.PlayerId <= 0)
            {
                viewBtn.IsEnable = false;
                viewBtn.IsVisval = false;
            }
            else
            {
                viewBtn.IsEnable = true;
                viewBtn.IsVisval = true;
            }
        }
        /// <summary>
        /// The view button is updated only while it is visible. The base update runs afterwards.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            if (viewBtn.IsVisval)
            {
                viewBtn.Update(milliseconds);
            }
            base.OnUpdate(milliseconds);
        }
        protected override void OnDraw(FGraphics g)
        {
            backImg.Draw(g);
            if (tagImg != null)
            {
                tagImg.Draw(g);
            }
            levelImg.Draw(g);
            hpImg.Draw(g);
            // The top three ranks show their badge image instead of the number, so the rank text
            // is drawn only from rank 4 onward.
            if (orderIndex > 3)
            {
                indexText.Draw(g);
            }
            heroNameText.Draw(g);
            levelText.Draw(g);
            hpText.Draw(g);
            if (viewBtn.IsVisval)
            {
                viewBtn.Draw(g);
            }
            base.OnDraw(g);
        }

        /// <summary>
        /// Moves the row, then places each child again using the same offsets as InitForm. Any
        /// change to the offsets must be made in both places. The order matters: indexText and
        /// levelImg are placed before the texts that read their positions.
        /// </summary>
        public void SetPosition(float x, float y)
        {
            ProgressBarExtend.SetXY(this, x, y);
            if (backImg != null)
                ProgressBarExtend.SetXY(backImg, X, Y + 6);
            if (tagImg != null)
                ProgressBarExtend.SetXY(tagImg, X, Y + 2);
            if (levelImg != null)
                ProgressBarExtend.SetXY(levelImg, X + 239, Y + (55 - levelImg.Image.Height) / 2);
            if (hpImg != null)
                ProgressBarExtend.SetXY(hpImg, X + 305, Y + 5);
            if (indexText != null)
                ProgressBarExtend.SetXY(indexText, X + (55 - indexText.Width) / 2, Y + (42 - indexText.GetTextHeight()) / 2);
            if (heroNameText != null)
                ProgressBarExtend.SetXY(heroNameText, X + 65, indexText.Y);
            if (levelText != null)
                ProgressBarExtend.SetXY(levelText, levelImg.X + levelImg.Image.Width + 5, indexText.Y);
            if (hpText != null)
                ProgressBarExtend.SetXY(hpText, hpImg.X + hpImg.Image.Width - 15, indexText.Y);
            if (viewBtn != null)
                ProgressBarExtend.SetXY(viewBtn, x + backImg.Image.Width, Y + 3);
        }
    }
}
