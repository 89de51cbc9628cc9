/*
 * Runs the character-creation screen, where the player picks a starting hero by sex, sets a name
 * and sends a create request through the login controller. OnShowing builds one hit area and icon
 * per allowed hero and files them into the Man or Female component groups. A rope-and-nameplate
 * tween swaps which group is visible. Random names go to the server for a uniqueness check, and
 * the reply arrives through CheckNameResult to fill the input box. Components are updated and
 * drawn through the private manager, while the large preview sprite of the selected hero is
 * updated and drawn on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.View.Components;
using AdvGame.FScene;
using UnityEngine;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.Content;
using AdvGame.FScene.TweenLite;
using DogSE.Library.Util;
using Adventure.Client.Logic.Entity.Template.Fight;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Logic.Controller.Login;

namespace AdvGame.View.Forms
{
    /// <summary>
    /// Full-screen form; every child goes through AddChild into the components manager, so OnUpdate
    /// and OnDraw reach it.
    /// </summary>
    class FrmCreateCharacher : FrmRecordClient
    {
        HeroView.Components.FormComponentManager components = new HeroView.Components.FormComponentManager();
        string baseFolder = FContent.PATH_UI + "创建角色/";
        CInputBox m_charactorNameInputBox;
        CButton btnCreatePlayer;
        CButton btnRandomName;

        /// <summary>
        /// Links one hero template to the icon sprite and hit area built for it; it is stored in
        /// the hit area's Tag so a click can find the hero again.
        /// </summary>
        class HeroSelect
        {
            public Hero HeroTemplate;
            public FSprite Sprite;
            public CHitArea HitArea;
        }
        HeroSelect currentSelectHero;
        FSprite selectHero;
        CImage img名牌;
        CImage img绳子;
        CButton btnSex1;
        CButton btnSex2;

        /// <summary>
        /// The three slot X positions shared by both sexes; male and female heroes reuse the same
        /// slots, since only one group is visible at a time.
        /// </summary>
        int[] offsetX = new int[] { 136, 312, 474 };
        /// <summary>
        /// Components shown together for the male or the female choice; SetComponentStatus toggles
        /// each list as a whole.
        /// </summary>
        List<ComponentBase> Man = new List<ComponentBase>();
        List<ComponentBase> Female = new List<ComponentBase>();
        CImage imgSelect;
        CImage bg;
        /// <summary>
        /// Last name approved by the server. While the input box still holds it, the player has not
        /// typed a name of their own, so a sex switch may replace it.
        /// </summary>
        string currentRandName = string.Empty;

        public FrmCreateCharacher(Game game)
            : base(game)
        {
            InitForm();
            // Centres the form vertically on the background height; for example a 1280 logical
            // height with a 1200-pixel background gives Y = 40.
            Y = (Game.LOGIC_HEIGHT - bg.Image.Height) / 2f;
            btnCreatePlayer.Click += btnCreatePlayer_Click;
            btnRandomName.Click += btnRandomName_Click;
            btnSex1.Down += btnSex1_Click;
            btnSex2.Down += btnSex2_Click;
            GameCenter.Controller.Login.CheckNameResult += Login_CheckNameResult;
        }

        /// <summary>
        /// Takes the server-adjusted name from the check and records it as the current random name,
        /// so later sex switches can tell it apart from a typed name.
        /// </summary>
        void Login_CheckNameResult(object sender, CheckNameResultEventArgs e)
        {
            m_charactorNameInputBox.Text = e.NotRepeatName;
            currentRandName = m_charactorNameInputBox.Text;
        }

        /// <summary>
        /// Rejects names longer than 12 characters. Otherwise it sends the create request with the
        /// typed name and the selected hero's template id.
        /// </summary>
        void btnCreatePlayer_Click(object sender, EventArgs e)
        {
            if (m_charactorNameInputBox.Text.Length > 12)
            {
                FrmMessage.Float(Lang.Trans("角色名不能超过12个字"));
                return;
            }
            if (Game.INS.FrmLoading != null)
            {
                Game.INS.FrmLoading.Hide();
            }
            // The callback returns false until the timer value passed in by Game.Invoke exceeds
            // 500; only then does it send CreatePlayer and return true.
            Game.Invoke((timer) =>
            {
                if (timer > 500)
                {
                    GameCenter.Controller.Login.CreatePlayer(m_charactorNameInputBox.Text, currentSelectHero.HeroTemplate.Id);
                    return true;
                }
                else
                {
                    return false;
                }
            });
        }

        #region 点击男显示

        /// <summary>
        /// Switches to the male group. The first tween stretches the rope and pulls the nameplate
        /// and sex buttons down. At its end the groups are swapped and the first male hero is
        /// selected, and then a second tween pulls everything back up.
        /// </summary>
        void btnSex2_Click(object sender, EventArgs e)
        {
            // Both buttons stay disabled while tweening, so a second click cannot start an
            // overlapping tween that would save mid-animation Y values as its base.
            btnSex1.IsEnable = false;
            btnSex2.IsEnable = false;
            // The starting positions are saved once; every frame offsets from them, and the final
            // callback restores them exactly.
            float temp1 = img名牌.Y;
            float temp2 = btnSex1.Y;
            float temp3 = btnSex2.Y;
            TweenLite.To(0, 1, 680, Elastic.EaseInOut, (rate) =>
            {
                // At rate 1 the rope is scaled to 1.38 of its height, and the plate and buttons
                // drop by 0.38 of the rope's image height; a 100-pixel rope moves them 38 pixels.
                var a = 0.38f * rate;
                var b = a * img绳子.Image.Height;
                img绳子.Scale = new Vector2(1f, 1 + a);
                img名牌.Y = temp1 + b;
                btnSex1.Y = temp2 + b;
                btnSex2.Y = temp3 + b;
            }, () =>
            {
                SetComponentStatus(Man, true);
                SetComponentStatus(Female, false);
                btnSex1.IsEnable = false;
                btnSex2.IsEnable = false;
                var a = (CHitArea)Man.FirstOrDefault(o => o is CHitArea);
                Select((HeroSelect)a.Tag);
                // A new random male name is requested only if the player has not replaced the last
                // random name.
                if (m_charactorNameInputBox.Text == currentRandName)
                {
                    RandomName(true);
                }
                TweenLite.To(1, 0, 680, Linear.EaseIn, (rate) =>
                {
                    var a1 = 0.38f * rate;
                    var b1 = a1 * img绳子.Image.Height;
                    img绳子.Scale = new Vector2(1f, 1 + a1);
                    img名牌.Y = temp1 + b1;
                    btnSex1.Y = temp2 + b1;
                    btnSex2.Y = temp3 + b1;
                }, () =>
                {
                    img绳子.Scale = new Vector2(1f, 1f);
                    img名牌.Y = temp1;
                    btnSex1.Y = temp2;
                    btnSex2.Y = temp3;
                    btnSex1.IsEnable = true;
                    // Only btnSex1 is re-enabled; it belongs to the Man group now shown, and
                    // btnSex2 is hidden with the Female group.
                    btnSex2.IsEnable = false;
                });
            });
        }
        #endregion 

        #region 点击女显示

        /// <summary>
        /// Mirror of btnSex2_Click that switches to the female group. Its return tween lasts 380 ms
        /// instead of 680, and it re-enables only btnSex2.
        /// </summary>
        void btnSex1_Click(object sender, EventArgs e)
        {
            btnSex1.IsEnable = false;
            btnSex2.IsEnable = false;
            float temp1 = img名牌.Y;
            float temp2 = btnSex1.Y;
            float temp3 = btnSex2.Y;
            TweenLite.To(0, 1, 680, Elastic.EaseInOut, (rate) =>
            {
                var a = 0.38f * rate;
                var b = a * img绳子.Image.Height;
                img绳子.Scale = new Vector2(1f, 1 + a);
                img名牌.Y = temp1 + b;
                btnSex1.Y = temp2 + b;
                btnSex2.Y = temp3 + b;
            }, () =>
            {
                SetComponentStatus(Man, false);
                SetComponentStatus(Female, true);
                btnSex1.IsEnable = false;
                btnSex2.IsEnable = false;
                var a = (CHitArea)Female.FirstOrDefault(o => o is CHitArea);
                Select((HeroSelect)a.Tag);
                if (m_charactorNameInputBox.Text == currentRandName)
                {
                    RandomName(false);
                }
                TweenLite.To(1, 0, 380, Linear.EaseIn, (rate) =>
                {
                    var a1 = 0.38f * rate;
                    var b1 = a1 * img绳子.Image.Height;
                    img绳子.Scale = new Vector2(1f, 1 + a1);
                    img名牌.Y = temp1 + b1;
                    btnSex1.Y = temp2 + b1;
                    btnSex2.Y = temp3 + b1;
                }, () =>
                {
                    img绳子.Scale = new Vector2(1f, 1f);
                    img名牌.Y = temp1;
                    btnSex1.Y = temp2;
                    btnSex2.Y = temp3;
                    btnSex1.IsEnable = false;
                    btnSex2.IsEnable = true;
                });
            });
        }
        #endregion

        /// <summary>
        /// Sets visibility and input together, so hidden components cannot be clicked.
        /// </summary>
        private void SetComponentStatus(List<ComponentBase> components, bool status)
        {
            foreach (var obj in components)
            {
                obj.IsVisval = status;
                obj.IsEnable = status;
            }
        }

        /// <summary>
        /// Makes a new preview sprite from the hero's IconId at a fixed spot and moves the
        /// selection frame to the hero's slot X.
        /// </summary>
        void Select(HeroSelect hero)
        {
            currentSelectHero = hero;
            selectHero = FSprite.CreateSpriteByID(hero.HeroTemplate.IconId, this);
            selectHero.SetXY(376, 562);
            imgSelect.X = hero.HitArea.X;
        }

        /// <summary>
        /// Rebuilds the hero choice each time the form is shown. It hides and clears the old groups
        /// and places each allowed hero in the next free slot for its sex. It then starts on the
        /// female group with its first hero selected.
        /// </summary>
        protected override bool OnShowing(){
           int[] createHeroIds = GlobalTemplate.Player.PlayerHero;
           var heros = Templates.Heros.Where(o => createHeroIds.Contains(o.Id));
           SetComponentStatus(Man, false);
           SetComponentStatus(Female, false);
           Man.Clear();
           Female.Clear();
           int i1 = 0;
           int i2 = 0;
           // Adds a fixed row of three hit areas, one per slot, to the components; they get no
           // click handler.
           btnSelectHero = new CHitArea[offsetX.Length];
            for (int i = 0; i < offsetX.Length;i++ )
            {
                btnSelectHero[i] = ProgressBarExtend.CreateHitArea(this, offsetX[i], 740, 150, 150);
                AddChild(btnSelectHero[i]);
            }
           // i1 and i2 count the slots used per sex, so at most three heroes of one sex fit in
           // offsetX.
           foreach(var o in heros){
               int x = 0;
               // Sex is compared against the translated "男" text, so the template value must match
               // the current translation.
               if(o.Sex == Lang.Trans("男")){
                   x = offsetX[i1++];
               }else{
                   x = offsetX[i2++];
               }
               FSprite spr = FSprite.CreateSpriteByID(o.IconId, this);
               spr.SetXY(x + 65, 840);
               AddChild(spr);
               CHitArea bt = ProgressBarExtend.CreateHitArea(this, x + 14, 733, 150, 150);
               bt.Click += BtnSelectHeroClick;
               AddChild(bt);
               HeroSelect selc = new HeroSelect
               {
                   HeroTemplate = o,
                   Sprite = spr,
                   HitArea = bt
               };
               bt.Tag = selc;
               if(o.Sex == Lang.Trans("男")){
                    Man.Add(bt);
                    Man.Add(spr);
               }else{
                   Female.Add(bt);
                   Female.Add(spr);
               }
           }
            // The visible sex button belongs to the group being shown: btnSex1 is shown with the
            // male heroes and btnSex2 with the female heroes, so clicking it switches to the other
            // group.
            Man.Add(btnSex1);
            Female.Add(btnSex2);

            SetComponentStatus(Female, true);
            SetComponentStatus(Man, false);
            // At least one female hero must exist; otherwise FirstOrDefault returns null and
            // reading Tag fails.
            var hero = (CHitArea)Female.FirstOrDefault(o => o is CHitArea);
            Select((HeroSelect)hero.Tag);
		    // Requests a starting name from the male name lists; it appears only after the server
		    // reply reaches Login_CheckNameResult.
		    RandomName(true);
            return base.OnShowing();
        }

        void BtnSelectHeroClick(object sender, EventArgs e)
        {
            HeroSelect hero = (HeroSelect)((CHitArea)sender).Tag;
            Select(hero);
        }

        /// <summary>
        /// Joins a random first part and a random second part from the sex's lists and sends the
        /// result for a server check instead of writing it to the input box directly. Both lists
        /// must be non-empty.
        /// </summary>
        void RandomName(bool isMale)
        {
            string[] first;
            string[] second;
            if (isMale)
            {
                first = GlobalTemplate.Hero.RandomFirstNameMale;
                second = GlobalTemplate.Hero.RandomSecondNameMale;
            }
            else
            {
                first = GlobalTemplate.Hero.RandomFirstNameFemale;
                second = GlobalTemplate.Hero.RandomSecondNameFemale;
            }
            // Seeded from the clock ticks cast to int.
            System.Random ram = new System.Random((int)(DateTime.Now.Ticks));
            string name = first[ram.Next(0, first.Length)] + second[ram.Next(0, second.Length)];
            GameCenter.Controller.Login.CheckRandomName(name);
        }

        void btnRandomName_Click(object sender, EventArgs e)
        {
            // btnSex1 is visible only while the male group is shown, so its visibility chooses the
            // male or female name lists.
            RandomName(btnSex1.IsVisval);
        }

        /// <summary>
        /// Builds the fixed parts of the form in draw order: background, name input, start button,
        /// dice button, nameplate, rope, both sex buttons and the selection frame.
        /// </summary>
        void InitForm()
        {
            FImage back = FContent.LoadImage(baseFolder + "创建角色底.png");
            bg = ProgressBarExtend.CreateImage(this, back, 0, 0);
            AddChild(bg);
            //角色名称输入组件
            m_charactorNameInputBox = new CInputBox(this, 250, 34);
            m_charactorNameInputBox.SetXY(268, 628);
            AddChild(m_charactorNameInputBox);

            back = FContent.LoadImage(baseFolder + "开始按钮.png");
            btnCreatePlayer = new CButtonZoom(this, back, back);
            btnCreatePlayer.SetXY(250, 1060);
            AddChild(btnCreatePlayer);
            //随机名称按钮
            back = FContent.LoadImage(baseFolder + "骰子.png");
            btnRandomName = new CButtonZoom(this, back, back);
            btnRandomName.SetXY(450, 610);
            AddChild(btnRandomName);
            //名牌
            back = FContent.LoadImage(baseFolder + "名牌.png");
            img名牌 = new CImage(this);
            img名牌.Image = back;
            img名牌.SetXY(545, 435);
            AddChild(img名牌);
            back = FContent.LoadImage(baseFolder + "rope.png");
            img绳子 = new CImage(this);
            img绳子.Image = back;
            img绳子.SetXY(590, 150);
            AddChild(img绳子);
            back = FContent.LoadImage(baseFolder + "男.png");
            btnSex1 = new CButton(this, back, back);
            btnSex1.SetXY(576, 476);
            // Enlarges the click area by 40 pixels on each side around the sex image.
            btnSex1.Bounds = new Rect(-40, -40, back.Width + 80, back.Height + 80);
            AddChild(btnSex1);
            back = FContent.LoadImage(baseFolder + "女.png");
            btnSex2 = new CButton(this, back, back);
            btnSex2.SetXY(576, 476);
            btnSex2.Bounds = new Rect(-40, -40, back.Width + 80, back.Height + 80);
            // btnSex2 starts hidden and disabled; OnShowing later sets both sex buttons through
            // their groups.
            btnSex2.IsVisval = false;
            btnSex2.IsEnable = false;
            AddChild(btnSex2);
            //角色选中框
            back = FContent.LoadImage( baseFolder+"角色选中框.png");
            imgSelect = ProgressBarExtend.CreateImage(this, back, 136, 733);
            AddChild(imgSelect);

        }

        protected override void OnUpdate(int milliseconds){
            components.Update(milliseconds);
            if(selectHero != null){
                selectHero.Update(milliseconds);
            }
        }

        protected override void OnDraw(FGraphics g){
            //绘图
            components.Draw(g);
            // The preview sprite is drawn with UseNormalScale turned off, and it is switched back
            // on right after so other sprites are unaffected.
            FSprite.UseNormalScale = false;
            if(selectHero != null){
                selectHero.Draw(g);
            }
            FSprite.UseNormalScale = true;
        }

        /// <summary>
        /// The three slot hit areas that OnShowing creates anew each time it runs.
        /// </summary>
        CHitArea[] btnSelectHero;
        public override FrmType Type
        {
            get { return FrmType.FillScreen; }
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.CreateCharacher;
            }
        }

        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            // Image folders this form uses: its own UI folder, the model images and the click
            // animation.
            get { return new string[]{baseFolder
                , "resources/images/model", "resources/images/ui/点击动画"}; }
        }
    }
}
