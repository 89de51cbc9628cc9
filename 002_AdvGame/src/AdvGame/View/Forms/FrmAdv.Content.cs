/*
 * Draws one adventure-level button. After the base zoom button has drawn, it adds stars for
 * finished events, the level's minimum HP, its title, a numbered box and the "new" and "in
 * progress" animations on top. Level data is read from Templates.GameLevels by index. The player's
 * progress for that level is the GameCenter model record whose GameLevelId matches the template's
 * Id. Images, colours, animations and animation state are static members of FrmAdv shared by every
 * button. Graphics scale and scale reference are swapped in for the overlays and restored at the
 * end so later drawing is not affected.
 */
using System;
using System.Linq;
using UnityEngine;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Adventure;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Template;
using AdvGame.View.Components;
using DogSE.Library.Time;
using AdvGame.View.Forms.HeroView;
using AdvGame.FScene.TweenLite;
namespace AdvGame.View.Forms {
    class CButtonAdvIcon : CButtonZoom {
        public CButtonAdvIcon(FrmBase parent, FImage image, FImage disenable, int index)
            : base(parent, image, disenable, 0, 0, 0) {
            m_index = index;
            this.IsPressScale = false;
            // Each button loads its own HP icon at construction; it is drawn only while the level
            // counts as unlocked.
            imgHp = FContent.LoadImage(FContent.PATH_UI + "冒险合并/战力.png");
        }

        /// <summary>
        /// Rewritten on every draw from the computed unlock state, so it reflects the last frame
        /// drawn and stays false until then or when the index has no template.
        /// </summary>
        public bool isOpened = false;
        int m_index;
        FImage imgHp;
        /// <summary>
        /// 关卡序号，由配置表决定，从0开始
        /// </summary>
        public int Index {
            get { return m_index; }
        }

        protected override void OnUpdate(int milliseconds) {
            base.OnUpdate(milliseconds);
        }

        /// <summary>
        /// 基类的绘制基础之上，绘制关卡标题
        /// </summary>
        protected override void OnDraw(AdvGame.FScene.Graphics.FGraphics g) {

            base.OnDraw(g);

            bool isCur = false;
            var temp = g.Scale;
            var tempScaleRef = g.ScaleReference;

            g.Scale = CurrentScale;
            // The scale reference is the button's own rectangle in the parent's coordinates at its
            // normal image size, so overlays scale the same way the button does.
            g.ScaleReference = new Rect(Parent.X + X, Parent.Y + Y, m_normal.Width, m_normal.Height);
            // An index past the template list draws only the base button with no overlays.
            if (m_index < Templates.GameLevels.Count) {
                // Shifts the overlays inward as the button shrinks about its centre; for example,
                // a 200-wide reference at scale 0.9 gives diffX = X + 200 * 0.1 / 2 = X + 10.
                float diffX = X + g.ScaleReference.Value.width * (1 - g.Scale) / 2;
                float diffY = Y + g.ScaleReference.Value.height * (1 - g.Scale) / 2;


                var level = Templates.GameLevels[m_index];

                isCur = level.Id == GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId;

                // With no progress record the level is treated as not new, locked and without
                // stars.
                var model = GameCenter.Controller.Model.PlayerGameLevel.GameLevels.FirstOrDefault(gameLevel => gameLevel.GameLevelId == level.Id);
                bool isNew = model == null ? false : model.IsNew;
                bool isUnlock = false;
                if (model != null) {
                    // While FrmAdv.m_event_openningLevel names this level it is drawn as locked,
                    // whatever model.IsUnlock says.
                    isUnlock = FrmAdv.m_event_openningLevel == model.GameLevelId ? false : model.IsUnlock;
                }
                isOpened = isUnlock;

                if (model != null) {

                    // Only the first three event slots have star positions; a finished slot at
                    // index 3 or above draws nothing.
                    for (int i = 0; i < model.CompleteEvent.Length; i++) {
                        if (model.CompleteEvent[i] == AdventureEventStatus.Finish) {
                            // The one star that FrmAdv has marked as animating, by level and slot,
                            // is skipped here.
                            if (!(FrmAdv.m_event_animation_level == model.GameLevelId && FrmAdv.m_event_animation_index == i)) {

                                switch (i) {
                                    case 0:
                                        g.Draw(FrmAdv.imgStar, diffX + 48, diffY + 9 - 5, null, null, 0, null, 0, null, null, true, true);
                                        break;
                                    case 1:
                                        g.Draw(FrmAdv.imgStar, diffX + 100, diffY + 11 - 6, null, null, 0, null, 0, null, null, true, true);
                                        break;
                                    case 2:
                                        g.Draw(FrmAdv.imgStar, diffX + 147, diffY + 11 - 6, null, null, 0, null, 0, null, null, true, true);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }

                float centerX = diffX + this.m_normal.Width / 2;
                // centerY is the bottom edge of the button, so the HP and title lines are placed
                // upward from it.
                float centerY = diffY + this.m_normal.Height;//中心点
                g.FontStroke = new Color(88 / 255f, 51 / 255f, 33 / 255f, 1);
                if (isUnlock) {
                    g.Draw(imgHp, diffX + 18, diffY + 152, null, null, 0, new Vector2(0.65f, 0.65f));
                }
                // The HP figure uses the "less" colour when the level's MinHP is above the team's
                // MaxHP, and the normal HP colour otherwise.
                g.HCenterText(level.MinHP.ToString(), centerX, centerY - 71, level.MinHP > GameCenter.Controller.Model.HeroTeam.MaxHP ? FrmAdv.m_colLevelLessHp : FrmAdv.m_colLevelHp, null, 0, null, 110);

                g.FontStroke = Color.white;
                g.HCenterText(level.Title, centerX, (centerY - 42), FrmAdv.m_colLevelName, null, 0, null, 110);

                // Clipping is turned off only when the box's 57-wide span lies fully inside
                // 0..720; with diffX = 500 the span is 683..740, so it stays clipped.
                if (diffX + 183 > 0 && diffX + 183 + 57 < 720) {
                    //矩形裁剪不是很精确，这里算一个比较精确的值
                    g.EnableClip = false;
                }
                g.Draw(FrmAdv.imgBoxNumber, diffX + 183, diffY + 158, 1);

                g.CenterText((m_index + 1).ToString(), diffX + 209, diffY + 177, null, null, 0, null, 110);
                // Clipping is switched back on after the box, whatever it was before this method
                // ran.
                g.EnableClip = true;

                // The animation objects are shared by all buttons, so each button moves them to
                // its own position, measured from the parent's offset, just before drawing.
                if (isNew && IsEnable) {
                    FrmAdv.aniNewLevelWord.X = -this.Parent.X + this.X + FrmAdv.dataListSize.x - 80;
                    FrmAdv.aniNewLevelWord.Y = -this.Parent.Y + this.Y + 16;
                    FrmAdv.aniNewLevelWord.Draw(g);
                }
                if (isCur && FrmAdv.tipsMode == 0) {
                    FrmAdv.aniAdventureing.X = -this.Parent.X + this.X + FrmAdv.dataListSize.x - 80;
                    FrmAdv.aniAdventureing.Y = -this.Parent.Y + this.Y + 36;
                    FrmAdv.aniAdventureing.Draw(g);
                }

            }
            // Restores the graphics state saved before the overlays were drawn.
            g.Scale = temp;
            g.ScaleReference = tempScaleRef;
        }
    }
}
