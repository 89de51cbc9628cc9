/*
 * Push-notification page of the settings form. It has seven checkboxes, one for each alert named
 * in the drawn labels, and each is backed by its own PlayerPrefs key. The handlers only store 1 or
 * 0 and save, so what a switch actually does depends on whatever code reads those keys. OnDraw
 * paints one label per row in the same order as the checkboxes, and Default switches all seven
 * back on.
 */
using AdvGame.View.Components;
using DogSE.Library.Util;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using UnityEngine;
namespace AdvGame.View.Forms
{
    class FrmSetting2PushPage : ComponentBase, IFrmSetting2Page
    {
        /// <summary>
        /// Loaded once and shared by all seven checkboxes.
        /// </summary>
        private FImage imgCheckBoxBackground;
        private FImage imgCheckBoxTick;

        private CCheckBox btnFoodPushSwitch;

        private CCheckBox btnEventCompletedSwitch;

        private CCheckBox btnOreCompletedSwitch;

        private CCheckBox btnFactoryRewardSwitch;

        private CCheckBox btnFactoryCompletedSwitch;

        private CCheckBox btnAreanRefreshableSwitch;

        private CCheckBox btnShopRefreshableSwitch;
        
        private Color colText = new Color(80f/255f,64f/255f,34f/255f,1f);//#503F22
        public FrmSetting2PushPage(FrmBase parent):base(parent)
        {
            this.imgCheckBoxBackground = FContent.LoadImage(FContent.PATH_UI + "系统设置2/panel_small.png");
            this.imgCheckBoxTick = FContent.LoadImage(FContent.PATH_UI + "系统设置2/打开.png");

            //冒险：饱足度不够
            this.btnFoodPushSwitch = new CCheckBox(parent, this.imgCheckBoxBackground, this.imgCheckBoxTick);
            //冒险：完成管卡所有事件
            this.btnEventCompletedSwitch = new CCheckBox(parent, this.imgCheckBoxBackground, this.imgCheckBoxTick);
            //挖矿：矿石挖掘已完成
            this.btnOreCompletedSwitch = new CCheckBox(parent, this.imgCheckBoxBackground, this.imgCheckBoxTick);
            //挖矿：工坊可以领取奖励
            this.btnFactoryRewardSwitch = new CCheckBox(parent, this.imgCheckBoxBackground, this.imgCheckBoxTick);
            //挖矿：完成工坊所有工程
            this.btnFactoryCompletedSwitch = new CCheckBox(parent, this.imgCheckBoxBackground, this.imgCheckBoxTick);
            //竞技场：可以刷新
            this.btnAreanRefreshableSwitch = new CCheckBox(parent, this.imgCheckBoxBackground, this.imgCheckBoxTick);
            //商会：可以刷新
            this.btnShopRefreshableSwitch = new CCheckBox(parent, this.imgCheckBoxBackground, this.imgCheckBoxTick);

            // Each handler is wired before its checkbox receives the stored value, so any change
            // event raised by that assignment already writes through; a missing key reads as 1, so
            // every alert starts enabled.
            this.btnFoodPushSwitch.OnCheckedChange += new CheckBoxValueChanged(v =>
            {
                PlayerPrefs.SetInt("SettingFoodPushSwitch",v?1:0);
                // Saving right away writes the choice to storage instead of leaving it pending
                // until the application quits.
                PlayerPrefs.Save();
            });
            // The key read here must match the one written in the handler; if the two differed,
            // the switch would come back at its default every time the page is built.
            this.btnFoodPushSwitch.IsChecked = PlayerPrefs.GetInt("SettingFoodPushSwitch", 1) != 0;
            this.btnEventCompletedSwitch.OnCheckedChange += new CheckBoxValueChanged(v =>
            {
                PlayerPrefs.SetInt("SettingEventCompletedSwitch", v ? 1 : 0);
                PlayerPrefs.Save();
            });
            this.btnEventCompletedSwitch.IsChecked = PlayerPrefs.GetInt("SettingEventCompletedSwitch", 1) != 0;
            this.btnOreCompletedSwitch.OnCheckedChange += new CheckBoxValueChanged(v =>
            {
                PlayerPrefs.SetInt("SettingOreCompletedSwitch", v ? 1 : 0);
                PlayerPrefs.Save();
            });
            this.btnOreCompletedSwitch.IsChecked = PlayerPrefs.GetInt("SettingOreCompletedSwitch", 1) != 0;
            this.btnFactoryRewardSwitch.OnCheckedChange += new CheckBoxValueChanged(v =>
            {
                PlayerPrefs.SetInt("SettingFactoryRewardSwitch", v ? 1 : 0);
                PlayerPrefs.Save();
            });
            this.btnFactoryRewardSwitch.IsChecked = PlayerPrefs.GetInt("SettingFactoryRewardSwitch", 1) != 0;
            this.btnFactoryCompletedSwitch.OnCheckedChange += new CheckBoxValueChanged(v =>
            {
                PlayerPrefs.SetInt("SettingFactoryCompletedSwitch", v ? 1 : 0);
                PlayerPrefs.Save();
            });
            this.btnFactoryCompletedSwitch.IsChecked = PlayerPrefs.GetInt("SettingFactoryCompletedSwitch", 1) != 0;
            this.btnAreanRefreshableSwitch.OnCheckedChange += new CheckBoxValueChanged(v =>
            {
                PlayerPrefs.SetInt("SettingAreanRefreshableSwitch", v ? 1 : 0);
                PlayerPrefs.Save();
            });
            // The key keeps the field's Arean spelling; changing the string would orphan values
            // that players have already saved.
            this.btnAreanRefreshableSwitch.IsChecked = PlayerPrefs.GetInt("SettingAreanRefreshableSwitch", 1) != 0;
            this.btnShopRefreshableSwitch.OnCheckedChange += new CheckBoxValueChanged(v =>
            {
                PlayerPrefs.SetInt("SettingShopRefreshableSwitch", v ? 1 : 0);
                PlayerPrefs.Save();
            });
            this.btnShopRefreshableSwitch.IsChecked = PlayerPrefs.GetInt("SettingShopRefreshableSwitch", 1) != 0;

            // All seven checkboxes share X 484, forming one column.
            this.btnFoodPushSwitch.X = this.btnEventCompletedSwitch.X = this.btnOreCompletedSwitch.X
                = this.btnFactoryRewardSwitch.X = this.btnFactoryCompletedSwitch.X = this.btnAreanRefreshableSwitch.X
                    = this.btnShopRefreshableSwitch.X = 484;

            int stepY = 0;

            // Rows start at Y 139 and step by 71: 139, 210, 281, 352, 423, 494 and 565 for the
            // seven checkboxes, leaving stepY at 7.
            this.btnFoodPushSwitch.Y = 139 + (71 * stepY++);
            this.btnEventCompletedSwitch.Y = 139 + (71 * stepY++);
            this.btnOreCompletedSwitch.Y = 139 + (71 * stepY++);
            this.btnFactoryRewardSwitch.Y = 139 + (71 * stepY++);
            this.btnFactoryCompletedSwitch.Y = 139 + (71 * stepY++);
            this.btnAreanRefreshableSwitch.Y = 139 + (71 * stepY++);

            // Uses the same formula as the rows above, so the shop switch is the seventh row
            // despite the blank line before it.
            this.btnShopRefreshableSwitch.Y = 139 + (71 * stepY++);
        }

        /// <summary>
        /// A switch added to this page needs a line here, in OnDraw and in Default, as well as its
        /// creation and positioning in the constructor.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            this.btnFoodPushSwitch.Update(milliseconds);
            this.btnEventCompletedSwitch.Update(milliseconds);
            this.btnOreCompletedSwitch.Update(milliseconds);
            this.btnFactoryRewardSwitch.Update(milliseconds);
            this.btnFactoryCompletedSwitch.Update(milliseconds);
            this.btnAreanRefreshableSwitch.Update(milliseconds);
            this.btnShopRefreshableSwitch.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            // Label coordinates add the parent and page offsets; the first label row is 144 below
            // the page top, 5 more than the first checkbox's 139, and the column starts 112 to the
            // right.
            float startX = this.Parent.X + this.X + 112f;
            float startY = this.Parent.Y + this.Y + 144;

            int stepY = 0;

            //冒险：饱足度不够
            var TEXT_FILEFAIL = Lang.Trans("冒险：饱足度不够");
            // Each label uses the same 71 step and post-increment as the checkboxes, so label i
            // pairs with checkbox i; reordering one list without the other would put text beside
            // the wrong switch.
            g.Text(TEXT_FILEFAIL, startX, startY + (71 * stepY++), colText, null, 0.0, null, 110, null);
            //冒险：完成管卡所有事件
            var TEXT_Fight = Lang.Trans("冒险：完成管卡所有事件");
            g.Text(TEXT_Fight, startX, startY + (71 * stepY++), colText, null, 0.0, null, 110, null);
            //挖矿：矿石挖掘已完成
            var TEXT_DIGORE = Lang.Trans("挖矿：矿石挖掘已完成");
            g.Text(TEXT_DIGORE, startX, startY + (71 * stepY++), colText, null, 0.0, null, 110, null);
            //挖矿：工坊可以领取奖励
            var TEXT_FactoryReward = Lang.Trans("挖矿：工坊可以领取奖励");
            g.Text(TEXT_FactoryReward, startX, startY + (71 * stepY++), colText, null, 0.0, null, 110, null);
            //挖矿：完成工坊所有工程
            var TEXT_FactoryComplete = Lang.Trans("挖矿：完成工坊所有工程");
            g.Text(TEXT_FactoryComplete, startX, startY + (71 * stepY++), colText, null, 0.0, null, 110, null);
            //竞技场：可以刷新
            var TEXT_AAA = Lang.Trans("竞技场：可以刷新");
            g.Text(TEXT_AAA, startX, startY + (71 * stepY++), colText, null, 0.0, null, 110, null);
            //商会：可以刷新
            var TEXT_SHOP = Lang.Trans("商会：可以刷新");
            g.Text(TEXT_SHOP, startX, startY + (71 * stepY++), colText, null, 0.0, null, 110, null);

            // Checkboxes are drawn after the labels, so they paint over any text that overlaps
            // them.
            this.btnFoodPushSwitch.Draw(g);
            this.btnEventCompletedSwitch.Draw(g);
            this.btnOreCompletedSwitch.Draw(g);
            this.btnFactoryRewardSwitch.Draw(g);
            this.btnFactoryCompletedSwitch.Draw(g);
            this.btnAreanRefreshableSwitch.Draw(g);

            this.btnShopRefreshableSwitch.Draw(g);
        }

        /// <summary>
        /// Resets the visible state of all seven; whether the saved keys follow depends on
        /// CCheckBox raising OnCheckedChange when IsChecked is assigned.
        /// </summary>
        public void Default()
        {
            this.btnFoodPushSwitch.IsChecked = true;
            this.btnEventCompletedSwitch.IsChecked = true;
            this.btnOreCompletedSwitch.IsChecked = true;
            this.btnFactoryRewardSwitch.IsChecked = true;
            this.btnFactoryCompletedSwitch.IsChecked = true;
            this.btnAreanRefreshableSwitch.IsChecked = true;
            this.btnShopRefreshableSwitch.IsChecked = true;
        }
    }
}
