/*
 * Runs a full-screen, top-level form that moves one image in a straight line from one point to
 * another while scaling it. It then hides the image, calls an optional callback and closes. Play
 * first waits out a delay. It then repeatedly asks Game.Invoke to start the animation, but
 * declines while any of three other forms is visible, so the stamp never plays over them. Update
 * and draw go only through the form's component manager, which holds the single stamp image.
 */
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.TweenLite;
using AdvGame.View.Components;
using System;
using System.Linq;
using UnityEngine;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Template;
using DogSE.Library.Time;

namespace AdvGame.View.Forms {
    class FrmStampAnim :FrmRecordClient {
        public FrmStampAnim(Game game) 
            : base(game) {
            InitForm();
        }

        private void InitForm(){
            // Width and Height equal the logical screen size, so X and Y come out as 0.
            Width = (int)Game.LOGIC_WIDTH;
            Height = (int)Game.LOGIC_HEIGHT;
            X = (Game.LOGIC_WIDTH - Width) / 2;
            Y = (Game.LOGIC_HEIGHT - Height) / 2;
            // The stamp image is created once and reused by every Play call; only its image,
            // position, scale and visibility change.
            imgStamp = ProgressBarExtend.CreateImage(this, null, 0, 0, 100);
            AddChild(imgStamp);
        }

        public void Play(FImage fImg, Vector2 from, Vector2 to, float startwait, float duration, float fromscale, float toscale, Action onFinish = null) {
            imgStamp.Image = fImg;
            // dis is the span of the main tween, and xSpan / dis is the progress fraction; for
            // from (0,0), to (30,40), dis is 50, so at xSpan 25 the image sits at (15,20) with
            // scale halfway between fromscale and toscale.
            float dis = Vector2.Distance(from, to);
            float disscale = toscale - fromscale;
            // This first tween only provides the startwait delay; its per-step callback does
            // nothing.
            TweenLite.To(0, 1, startwait, Linear.EaseIn, (xSpan) => {}, () => {
                Game.Invoke((t) => {
                    // Returning false defers the stamp while any of these forms is shown; true is
                    // returned once the animation has been started.
                    if (Game.FrmPromptRewardDesciption.IsVisable || Game.FrmPromptRewardProperty.IsVisable || Game.FrmTempleHeroView.IsVisable) {
                        return false;
                    }
                    imgStamp.SetXY(from.x, from.y);
                    imgStamp.IsVisval = true;
                    // Shown as a modal dialog, so the base form fills the screen behind it and may
                    // take the input handle.
                    ShowDialog();
                    TweenLite.To(0, dis, duration, Cubic.EaseIn, (xSpan) => {
                        float dx = (to.x - from.x) * xSpan / dis;
                        float dy = (to.y - from.y) * xSpan / dis;
                        float scale = (disscale) * xSpan / dis + fromscale;
                        imgStamp.SetXY(from.x + dx, from.y + dy);
                        imgStamp.Scale = new Vector2(scale, scale);
                    }, () => {
                        imgStamp.IsVisval = false;
                        // The callback runs before Close, while the form is still shown.
                        if (onFinish != null) { onFinish(); }
                        Close();
                    });
                    return true;
                }, null);
            });

        }

        protected override void OnUpdate(int milliseconds) {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g) {
            components.Draw(g);
        }

        protected override void OnShowed() {
            base.OnShowed();
        }

        public override FrmType Type {
            get {
                return FrmType.Top;
            }
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType {
            get {
                return Adventure.Client.Entity.Common.WimdowsType.StampAnim;
            }
        }
        FormComponentManager components = new FormComponentManager();

        private void AddChild(ComponentBase c) {
            components.Add(c);
        }

        private C3Panel2 m_background;

        private CImage imgStamp;

        /// <summary>
        /// Declares no image roots, so showing or hiding this form loads and unloads no images of
        /// its own.
        /// </summary>
        public override string[] UsingImageRoot {
            get {
                return new string[0] { };
            }
        }
    }
}
