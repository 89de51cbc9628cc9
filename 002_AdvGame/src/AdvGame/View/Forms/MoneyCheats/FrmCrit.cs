/*
 * Plays a short top-level reward animation for the gold cheat. A coin counter ticks up, a light
 * burst expands and fades, and when the reward was multiplied a crit banner slides in from both
 * screen edges. FrmMoneyCheats' event handler starts it through ShowWin. Play then chains each
 * step through TweenLite completion callbacks. The last callback refreshes FrmMoneyCheats and
 * closes this form, so the texts there update only once the animation has ended.
 */
using System;
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using UnityEngine;

using AdvGame.View.Forms.HeroView.Components;
using AdvGame.View.Components;
using AdvGame.FScene.TweenLite;

namespace AdvGame.View.Forms.MoneyCheats
{
    class FrmCrit : FrmRecordClient
    {


        CImage imgLight;
        CImageNumberText imgntCoin;
        CAnimation aniStarEffect;
        CImage imgCrit;
        CImage imgX;
        CImageNumberText imgCritTimes;


        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }
        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get
            {
                return Adventure.Client.Entity.Common.WimdowsType.FrmCrit;
            }
        }



        FormComponentManager components = new FormComponentManager();

        string baseFolder = FScene.Content.FContent.PATH_UI + "加钱秘籍/";

        public FrmCrit(Game game)
            : base(game)
        {
            InitForm();
            // The star animation does not loop. Stopping it on Done leaves it idle until the next
            // crit starts it again.
            aniStarEffect.Done += new EventHandler<EventArgs>(aniStarEffect_Done);
        }

        void aniStarEffect_Done(object sender, EventArgs e)
        {
            aniStarEffect.Stop();
        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        protected override void OnShowed()
        {
            base.OnShowed();
        }

        public void ShowWin(int addCoin, int critTimes)
        {
            // A reward of zero or less shows nothing, and the form stays closed.
            if (addCoin > 0)
            {
                Play(addCoin, critTimes);
                ShowDialog();
            }
        }

        /// <summary>
        /// FrmMoneyCheats is refreshed before this form closes, so its cost, reward and
        /// remaining-uses texts include the use that just finished.
        /// </summary>
        private void CloseWin()
        {
            this.Game.FrmMoneyCheats.RefreshDisplay();
            this.Close();
        }


        void Play(int addCoin, int critTimes)
        {
            // Undoes the end state of the previous light tween (scaled, shifted, faded) and hides
            // the crit parts, so a repeated Play starts from the same layout.
            imgLight.SetXY(0, 0);
            imgLight.Scale = new Vector2(1, 1);
            imgLight.IsVisval = false;
            imgCrit.IsVisval = imgX.IsVisval = imgCritTimes.IsVisval = false;

            // Centres the number over the light image, using the width the number will have at its
            // final value.
            var w = imgntCoin.GetWidth(addCoin);
            imgntCoin.X = imgLight.X + imgLight.Image.Width / 2f - w / 2f;
            var dh = imgLight.Y + imgLight.Image.Height / 2f + 20; //20 添字符偏上问题
            imgntCoin.Y = dh;
            imgntCoin.Opacity = 1f;

            // Counts from 0 to addCoin over 800 ms, truncating each step to an int. The completion
            // callback then writes the exact value in case the last step fell short.
            TweenLite.To(0, addCoin, 800, Linear.EaseIn, (float xSpan) =>
            {
                imgntCoin.Text = "+ " + (int)xSpan;
            }, () =>
            {
                imgntCoin.Text = "+ " + addCoin;
                imgLight.IsVisval = true;


                // rate runs from 1 down to 0 over 600 ms. At rate 1 the scale is 1 and the offset
                // 0. At 0.5 the scale is 2 and the offset -360. At 0 the light is fully
                // transparent at scale 3 and offset -720.
                TweenLite.To(1, 0, 600, Linear.EaseInOut, (float rate) =>
                {
                    var b2 = (1 - rate) * 2 + 1;
                    var j = (-1) * (1 - rate) * 1 * 360 * 2;
                    imgLight.Opacity = rate;
                    imgLight.Scale = new Vector2(b2, b2);
                    imgLight.SetXY(j, j);
                }, null);

                // A multiplier of 1 or less is not a crit, so only the 800 ms pause runs before
                // closing.
                if (critTimes > 1)
                {
                    aniStarEffect.IsVisval = true;
                    aniStarEffect.Play();
                    imgCritTimes.Text = critTimes.ToString();
                    imgCrit.IsVisval = imgX.IsVisval = imgCritTimes.IsVisval = true;
                    var dy = imgLight.Y + imgLight.Image.Height / 2f - 100;
                    // The crit image starts just past the left edge, and the X just past the right
                    // edge. Each moves half the logical width toward the other. The number stays
                    // one X-width to the right of the X throughout.
                    var dx1 = 0 - imgCrit.Image.Width;
                    float dx2 = Game.LOGIC_WIDTH;
                    var dis = imgX.Image.Width;
                    imgCrit.SetXY(dx1, dy);
                    imgX.SetXY(dx2, imgCrit.Y + 9);
                    imgCritTimes.SetXY(imgX.X + imgX.Image.Width, imgX.Y);


                    TweenLite.To(0, Game.LOGIC_WIDTH / 2f, 300, Linear.EaseInOut, (float move) =>
                    {
                        imgCrit.X = dx1 + move;
                        imgX.X = dx2 - move;
                        imgCritTimes.X = dx2 - move + dis;

                    }, () =>
                    {
                        // An empty 800 ms tween acts as a delay, keeping the result on screen
                        // before the form closes.
                        TweenLite.To(0, 1, 800, Linear.EaseInOut, (float move) =>
                        {
                        }, () =>
                        {
                            CloseWin();
                        });
                    });
                }
                else
                {
                    TweenLite.To(0, 1, 800, Linear.EaseInOut, (float move) =>
                    {
                    }, () =>
                    {
                        CloseWin();
                    });
                }


            });
        }
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { this.baseFolder }; }
        }
        private void InitForm()
        {
            // The light image sets the form's size, and the form is centred on the logical screen.
            var img = FContent.LoadImage(baseFolder + "light.png");
            this.Width = img.Width;
            this.Height = img.Height;
            this.X = (Game.LOGIC_WIDTH - Width) / 2f;
            this.Y = (Game.LOGIC_HEIGHT - Height) / 2f;
            imgLight = ProgressBarExtend.CreateImage(this, img, 0, 0);
            this.AddChild(imgLight);


            imgntCoin = new CImageNumberText(this, this.baseFolder, "white", 120);
            imgntCoin.Space = -16;
            this.AddChild(imgntCoin);

            // Loads nine star frames with suffixes 23 to 31. For example, i = 0 gives
            // ImprovingAbility0023.png.
            var s = new FImage[9];
            for (int i = 0; i < s.Length; i++)
            {
                var s1 = "ImprovingAbility00";
                s[i] = FContent.LoadImage(baseFolder + s1 + (i + 23) + ".png");
            }
            aniStarEffect = new CAnimation(this, 500, 120, s);
            var dx = imgLight.X + imgLight.Image.Width / 2f - aniStarEffect.Width / 2f - 50;
            var dy = imgLight.Y + imgLight.Image.Height / 2f - 200;
            aniStarEffect.SetXY(dx, dy);
            // Starts stopped and non-looping; Play starts it only on a crit.
            aniStarEffect.Stop();
            aniStarEffect.IsLoop = false;
            this.AddChild(aniStarEffect);

            img = FContent.LoadImage(baseFolder + "暴击.png");
            // Play repositions the crit parts before they become visible, so these starting
            // positions are never what is seen.
            imgCrit = ProgressBarExtend.CreateImage(this, img, 0 - (Game.LOGIC_WIDTH / 2f + imgLight.Image.Width / 2f), dy);
            imgCrit.IsVisval = false;
            this.AddChild(imgCrit);
            img = FContent.LoadImage(baseFolder + "redx.png");
            imgX = ProgressBarExtend.CreateImage(this, img, 0 + (Game.LOGIC_WIDTH / 2f - imgLight.Image.Width / 2f), imgCrit.Y + 9);
            imgX.IsVisval = false;
            this.AddChild(imgX);
            img = FContent.LoadImage(baseFolder + "red2.png");

            imgCritTimes = new CImageNumberText(this, this.baseFolder, "red", 120);
            imgCritTimes.SetXY(imgX.X + imgX.Image.Width, imgX.Y);
            imgCritTimes.Space = -20;
            imgCritTimes.IsVisval = false;
            this.AddChild(imgCritTimes);



        }

    }
}
