/*
 * Builds one character entry for the login screen: a scaled background, portrait frame, highlight,
 * name bar, four labels and a select button, all added to a sub-component manager. OnDraw and
 * OnUpdate simply delegate to that manager. SetData fills the labels from a LoginCharacter and,
 * when the character has an icon, swaps in a portrait sprite and a relative last-login text. The
 * select button stores the character's zone id in PlayerPrefs and asks the login controller to log
 * into that zone, accepting at most one click per second.
 */
using Adventure.Client.Entity.Character;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Time;
using DogSE.Library.Util;
using System;
using UnityEngine;

namespace AdvGame.View.Forms.Login.Components
{
    internal class CLoginSelectHeroItem : ComponentBase
    {
        // Fields
        private LoginCharacter m_character;
        /// <summary>
        /// Holds every child created in InitForm plus the current portrait sprite, and is the only
        /// path by which they are drawn and updated.
        /// </summary>
        private SubComponentManager components;
        private CImage m_background;
        private CImage imgHeroBorder;
        private CImage imgHeroColor;
        private FSprite spriteHero;
        private CImage imgNameBG;
        private CTextArea lblServerName;
        private CTextArea lblHeroName;
        private CTextArea lblHP;
        private CTextArea lblLatestLogin;
        private CButtonZoom btnSelectHero;
        private string baseFolder = FContent.PATH_UI + "login/";
        /// <summary>
        /// Starting at the construction time lets the first click through once the clock has moved
        /// past it.
        /// </summary>
        private DateTime nextClickTime = DateTime.Now;
        private Color textColor = new Color(0.2588235f, 0.1647059f, 0.09019608f);

        // Methods
        public CLoginSelectHeroItem(FrmBase parent) : base(parent)
        {
            this.components = new SubComponentManager(this);
            // InitForm must run before the next line, because that is where btnSelectHero is
            // created.
            this.InitForm();
            this.btnSelectHero.Click += new EventHandler(this.btnSelectHero_Click);
        }

        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        private void btnSelectHero_Click(object sender, EventArgs e)
        {
            // Rejects clicks within one second of the last accepted one. For example, a click at
            // 10.0 s sets the next allowed time to 11.0 s, so a click at 10.5 s returns here.
            if (DateTime.Now <= this.nextClickTime)
            {
                return;
            }
            // The zone id is saved and flushed before the login request goes out.
            PlayerPrefs.SetInt("lastloginserverid",m_character.ZoneId);
            PlayerPrefs.Save();
            GameCenter.Controller.Login.Login3(m_character.ZoneId);
            this.nextClickTime = DateTime.Now.AddSeconds(1.0);
        }

        protected override void OnDraw(FGraphics g)
        {
            this.components.Draw(g);
        }

        protected override void OnUpdate(int milliseconds)
        {
            this.components.Update(milliseconds);
            base.OnUpdate(milliseconds);
        }

        /// <summary>
        /// Must be called before the select button is clicked, since the click handler reads
        /// m_character.
        /// </summary>
        public void SetData(LoginCharacter character)
        {
            this.m_character = character;
            // Removes the previous portrait sprite so that repeated SetData calls do not stack
            // portraits.
            this.components.RemoveByType(typeof(FSprite));
            // An IconId of zero takes the else branch. That branch adds no sprite, hides the
            // highlight, and leaves the power and last-online labels showing only their captions.
            if (character.IconId != 0)
            {
                this.imgHeroColor.IsVisval = true;
                this.spriteHero = FSprite.CreateSpriteByID(character.IconId, base.Parent);
                // Places the portrait 55 right of and 90 below the frame's top-left corner.
                ProgressBarExtend.SetXY(this.spriteHero, this.imgHeroBorder.X + 55f, this.imgHeroBorder.Y + 90f);
                this.AddChild(this.spriteHero);
                this.lblServerName.Text = string.Format("{0}", character.GameZoneName);
                this.lblHeroName.Text = string.Format("{0}", character.PlayerName);
                this.lblHP.Text = Lang.Trans("战力  ") + character.HP;
                // Measures the time since the last login against the server clock, not the local
                // clock.
                TimeSpan span = OneServer.NowTime - character.LastLogin;
                string str = string.Empty;
                // Picks the unit by size: under 60 minutes shows whole minutes, under 24 hours
                // whole hours, and up to 7 days whole days. For example, 90 minutes gives
                // TotalHours 1.5, which is truncated to "1" hours.
                if (span.TotalMinutes < 60.0)
                {
                    str = string.Format("{0} 分钟前", (int)span.TotalMinutes);
                }
                else if (span.TotalHours < 24.0)
                {
                    str = string.Format("{0} 小时前", (int)span.TotalHours);
                }
                else if (span.TotalDays <= 7.0)
                {
                    str = string.Format("{0} 天前", (int)span.TotalDays);
                }
                else
                {
                    // Anything longer than seven days shows one fixed text. Formatting with no
                    // arguments returns the literal unchanged.
                    str = string.Format("一个星期前", new object[0]);
                }
                this.lblLatestLogin.Text = Lang.Trans("最后在线  ") + str;
            }
            else
            {
                this.imgHeroColor.IsVisval = false;
                this.lblServerName.Text = string.Format("{0}", character.GameZoneName);
                this.lblHeroName.Text = string.Format("{0}", character.PlayerName);
                this.lblHP.Text = Lang.Trans("战力  ");
                this.lblLatestLogin.Text = Lang.Trans("最后在线  ");
            }
        }

        /// <summary>
        /// Each element is positioned from imgHeroBorder or imgNameBG, so moving the frame moves
        /// the rest of the layout with it.
        /// </summary>
        private void InitForm()
        {
            FImage image = FContent.LoadImage(this.baseFolder + "panel.png");
            this.m_background = ProgressBarExtend.CreateImage(base.Parent, image, 0f, 0f, 0);
            this.AddChild(this.m_background);
            // The background is stretched unevenly, 1.127 wide and 1.3 tall.
            this.m_background.Scale = new Vector2(1.127f, 1.3f);
            image = FContent.LoadImage(this.baseFolder + "small panel.png");
            this.imgHeroBorder = ProgressBarExtend.CreateImage(base.Parent, image, 20f, 20f, 0);
            this.AddChild(this.imgHeroBorder);
            image = FContent.LoadImage(this.baseFolder + "YellowLight.png");
            this.imgHeroColor = ProgressBarExtend.CreateImage(base.Parent, image, GloFunc.Ins.X(this.imgHeroBorder, image), GloFunc.Ins.Y(this.imgHeroBorder, image), 0);
            this.AddChild(this.imgHeroColor);
            image = FContent.LoadImage(this.baseFolder + "bar2.png");
            // Places the name bar 15 right of the frame's right edge and 5 below its top, then
            // stretches it to 1.156 times its width.
            this.imgNameBG = ProgressBarExtend.CreateImage(base.Parent, image, (this.imgHeroBorder.X + this.imgHeroBorder.Image.Width) + 15f, this.imgHeroBorder.Y + 5f, 0);
            this.imgNameBG.Scale = new Vector2(1.156f, 1f);
            this.AddChild(this.imgNameBG);
            this.lblServerName = ProgressBarExtend.CreateTextArea(base.Parent, this.imgNameBG.X + 10f, this.imgNameBG.Y + 2f, 110);
            this.lblServerName.FontColor = new Color(0.2313726f, 0.07843138f, 0.1568628f);  //暗红色
            this.lblServerName.Text = Lang.Trans("服务器名字");
            this.AddChild(this.lblServerName);
            this.lblHeroName = ProgressBarExtend.CreateTextArea(base.Parent, this.imgNameBG.X + 170f, this.imgNameBG.Y + 2f, 110);
            this.lblHeroName.FontColor = this.textColor;
            this.lblHeroName.Text = Lang.Trans("玩家名字六位");
            this.AddChild(this.lblHeroName);
            this.lblHP = ProgressBarExtend.CreateTextArea(base.Parent, this.imgNameBG.X + 5f, this.imgNameBG.Y + this.imgNameBG.Image.Height, 110);
            // The label is created at one position and immediately moved to the server name's X,
            // 15 below the bottom of the name bar.
            ProgressBarExtend.SetXY(this.lblHP, this.lblServerName.X, (this.imgNameBG.Y + this.imgNameBG.Image.Height) + 15f);
            this.lblHP.FontColor = this.textColor;
            this.lblHP.Text = Lang.Trans("战力");
            this.AddChild(this.lblHP);
            this.lblLatestLogin = ProgressBarExtend.CreateTextArea(base.Parent, this.imgNameBG.X + 5f, this.imgNameBG.Y + this.imgNameBG.Image.Height, 110);
            // The last-online label sits 35 below the power label.
            ProgressBarExtend.SetXY(this.lblLatestLogin, this.lblHP.X, this.lblHP.Y + 35f);
            this.lblLatestLogin.FontColor = this.textColor;
            this.AddChild(this.lblLatestLogin);
            image = FContent.LoadImage(this.baseFolder + "按钮-选择.png");
            this.btnSelectHero = new CButtonZoom(base.Parent, image, null, 0, 0, 0);
            // Right-aligns the button with the stretched name bar. For example, a bar at x 300
            // that is 200 wide ends at 531.2, so a 100-wide button starts at 431.2. The button
            // sits 12 below the bar.
            ProgressBarExtend.SetXY(this.btnSelectHero, (this.imgNameBG.X + (this.imgNameBG.Image.Width * 1.156f)) - image.Width, (this.imgNameBG.Y + this.imgNameBG.Image.Height) + 12f);
            this.AddChild(this.btnSelectHero);
        }
    }
}
