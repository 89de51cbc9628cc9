/*
 * Runs the reveal sequence for a multi-hero recruit result. Show builds one ViewItem per hero,
 * pinned to a fixed ten-slot layout, and OnShowed starts a non-looping recruit animation with
 * looping audio. Each time the animation's Done fires, the next hidden hero is revealed and flies
 * into its slot, and the animation replays until none are left. A mouse-down on the form calls
 * StopAni, which jumps every hero to its final spot. Either way the confirm button is enabled, and
 * it becomes visible once every hero's background is drawn.
 */
using System;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.TweenLite;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Common;
using Adventure.Client.Utils;
using UnityEngine;

namespace AdvGame.View.Forms.HeroView
{
    class FrmEmployManyHero : FrmRecordClient
    {
        private CImage m_background;
        private CButton btnOK;

        private FImage HeroBG;
        private FImage HeroNameBG;

	    public FrmEmployManyHero(Game game)
            : base(game)
        {
            // InitForm must run first, because the vertical centring below reads m_background,
            // which InitForm creates.
            InitForm();
            Y = (Game.LOGIC_HEIGHT - m_background.Image.Height) / 2f;
            btnOK.Click += new EventHandler(btnOK_Click);
            aniEmploy.Done += new EventHandler<EventArgs>(aniEmploy_Done);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Resumes the marquee that Show paused.
            Game.CMarqueeText.IsPause = false;
            Close();
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get
            {
                return Adventure.Client.Entity.Common.WimdowsType.WindowsEmployManyHero;
            }
        }

        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            // A press while this form holds the input skips the rest of the reveal.
            if(FInput.handleObject == this && FInput.MouseType == FMouseType.Down)
            {
                StopAni();
            }
            foreach (var item in items)
            {
                if (item.Sprite != null)
                    item.Sprite.Update(milliseconds);
            }
            components.Update(milliseconds);
        }

        public void Show(Adventure.Client.Entity.Hero.Hero[] heros)
        {
            // The marquee is paused even when the list is empty, and in that case the method
            // returns before the dialog is shown.
            Game.CMarqueeText.IsPause = true;
            if (heros == null || heros.Length == 0)
                return; ;

            // Slot layout in form coordinates, one row per hero index, in the order heroes are
            // revealed; row x gives the slot for heros[x].
            int[,] pos = new[,] { 
                { 296, 22 },
                { 494, 80 },
                { 534, 258 },
                { 534, 440 },
                { 534, 624 },
                { 296, 624 },
                { 054, 624 },
                { 054, 440 },
                { 054, 258 },
                { 92, 80 },
            };

            items = new ViewItem[heros.Length];
            for (int x = 0; x < heros.Length; x++)
            {
                var h = heros[x];
                items[x] = new ViewItem()
                {
                    Hero = h,
                    Sprite = FSprite.CreateSpriteByID(h.IconId, this),
                    ColorBG = FContent.LoadImage(baseFolder + h.Quality.GetQualityTypePng()),
                    X = pos[x, 0],
                    Y = pos[x, 1],
                };
                items[x].Sprite.IsSplashGold = h.Quality == QualityType.SplashGold;
            }
            ShowDialog();
        }

        /// <summary>
        /// Components are drawn first so the heroes appear on top of the background and the
        /// animation; item Y is form-relative, so the form's Y is added.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);

            int showed = 0;
            foreach (var item in items)
            {
                if (item.IsShow)
                {
                    if(item.IsShowBG)
                    {
                        g.Draw(HeroBG, item.X, item.Y + Y);

                        g.Draw(item.ColorBG, item.X + 20 - 6, item.Y + Y + 16);

                        // The name plate is drawn 28 px left of the slot, and the text is centred
                        // at X + 64 (−28 + 92), the same X the sprite ends at.
                        g.Draw(HeroNameBG, item.X - 28, item.Y + Y + HeroBG.Height + 1);
                        g.CenterText(item.Hero.Name, item.X - 28 + 92, item.Y + Y + HeroBG.Height + 12, null, null, 0, null, 110);
                        showed++;
                    }
                    if (item.Sprite != null)
                        item.Sprite.Draw(g);
                }
            }
            // showed counts only items whose background is drawn, which happens after a hero's X
            // tween ends or after Stop; the button appears once every hero has reached that point.
            if (showed == items.Length && !btnOK.IsVisval)
            {
                btnOK.IsVisval = true;
            }
        }

        protected override void OnShowed()
        {
            // Resets per-showing state: the button stays hidden and disabled until the reveal
            // ends, and clearing isNotifyStop lets StopAni act again for this showing.
            btnOK.IsVisval = false;
            btnOK.IsEnable = false;
            isNotifyStop = false;
            aniEmploy.Play();
            audio = AudioManager.Play("resources/audios/WaveSoldier", Vector3.zero, true, 1);
            base.OnShowed();
        }

        /// <summary>
        /// Each animation run reveals exactly one hero: the first item not yet shown. For example,
        /// with 3 heroes the animation plays three times, and after the third Done no item is
        /// hidden, so the button is enabled and the audio stops.
        /// </summary>
        void aniEmploy_Done(object sender, EventArgs e)
        {
            for (int x = 0; x < items.Length; x++)
            {
                var item = items[x];
                if (!item.IsShow)
                {
                    item.IsShow = true;
                    item.DoHeroMoveAni(360, 470);
                    break;
                }
            }
            int temp = 0;
            foreach (var item in items)
            {
                temp += item.IsShow ? 0 : 1;
            }
            if (temp > 0)
            {
                aniEmploy.Play();
            }
            else
            {
                btnOK.IsEnable = true;
                audio.Stop();
            }
        }

        FAudio audio;
        bool isNotifyStop = false;
        /// <summary>
        /// Guarded by isNotifyStop so repeated mouse-downs during one showing act only once.
        /// </summary>
        public void StopAni()
        {
            if (isNotifyStop)
                return;
            isNotifyStop = true;
            foreach (var item in items)
            {
                item.Stop();
            }
            aniEmploy.Stop();
            btnOK.IsEnable = true;
            audio.Stop();
        }

        private class ViewItem
        {
            public Adventure.Client.Entity.Hero.Hero Hero;
            public FSprite Sprite;
            public FImage ColorBG;
            public int X, Y;
            public bool IsShow;
            public bool IsShowBG;
            bool isStop;

            /// <summary>
            /// Each axis first tweens from start to start, which holds the sprite still as a delay
            /// (1000 ms for X, 500 ms for Y), and then eases to slot + (64, 100) over 1500 ms. For
            /// slot (296, 22) the sprite ends at (360, 122), so its X does not move from the 360
            /// start. The background appears only when the X tween finishes.
            /// </summary>
            public void DoHeroMoveAni(float startX, float startY)
            {
                TweenLite.To(startX, startX, 1000F, Linear.EaseIn, UpdateX, () =>
                {
                    TweenLite.To(startX, X + 64, 1500F, Circular.EaseInOut, UpdateX, AniFinish);
                });
                TweenLite.To(startY, startY, 500, Linear.EaseIn, UpdateY, () =>
                {
                    TweenLite.To(startY, Y + 100, 1500, Circular.EaseInOut, UpdateY, null);
                });
            }

            public void Stop()
            {
                // isStop makes UpdateX and UpdateY ignore the tweens still running, so they cannot
                // drag the sprite away from the final position set here.
                isStop = true;
                Sprite.X = X + 64;
                Sprite.Y = Y + 100;
                IsShow = true;
                IsShowBG = true;
            }

            void AniFinish()
            {
                IsShowBG = true;
            }

            void UpdateX(float x)
            {
                if (isStop) return;
                if (Sprite != null)
                {
                    Sprite.X = x;
                }
            }

            void UpdateY(float y)
            {
                if (isStop) return;
                if (Sprite != null)
                {
                    Sprite.Y = y;
                }
            }
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new[] { baseFolder };
            }
        }

        string baseFolder = FContent.PATH_UI + "招募1280/";
        FormComponentManager components = new FormComponentManager();
        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }
        CAnimation aniEmploy;
        /// <summary>
        /// Starts as an empty array so the loops in OnUpdate and OnDraw run over nothing before
        /// Show is called.
        /// </summary>
        ViewItem[] items = new ViewItem[0];

        void InitForm()
        {
            var image = FContent.LoadImage(baseFolder + "十连抽底_02.png");
            m_background = ProgressBarExtend.CreateImage(this, image, 0, 0);
            AddChild(m_background);

            // The form is 720 wide and as tall as the background; the background is centred
            // horizontally against the logical screen width.
            Width = 720;
            Height = m_background.Image.Height;

            m_background.X = (Game.LOGIC_WIDTH - m_background.Image.Width) / 2f;

            image = FContent.LoadImage(baseFolder + "ConfirmButton.png");
            btnOK = new CButtonZoom(this, image, image, 0, 0);
            btnOK.SetXY(276, 800);
            AddChild(btnOK);

            HeroBG = FContent.LoadImage(baseFolder + "人物底框-灰色.png");
            HeroNameBG = FContent.LoadImage(baseFolder + "名字底.png");


            // Created stopped and non-looping, so playback begins only from OnShowed and each Play
            // leads to a single Done that drives aniEmploy_Done.
            aniEmploy = new CAnimation(this, "recruit", 74, 3083, baseFolder, 100, 4);
            aniEmploy.SetXY(-24, 22);
            aniEmploy.Scale = new Vector2(2, 2);
            aniEmploy.IsLoop = false;
            aniEmploy.Stop();
            AddChild(aniEmploy);
        }
    }
}
