/*
 * Builds and plays a scripted fight between two teams of sprites. SetData places both teams and
 * resets the scene's state. It then walks the server's round results to schedule every animation
 * on an FFightAnimation timeline, 1400 ms per round, followed by the win and loss animations.
 * Nothing plays until OnFloatDone starts the timeline. Update advances the timeline and the
 * sprites, and records where each sprite's shadow goes. Draw layers the background, shadows,
 * sprites, foreground, names, hp and round number on top of each other.
 */
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Entity.Template.Fight;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using UnityEngine;

namespace AdvGame.FScene
{
    /// <summary>
    /// Plays a fight: the two teams face each other on the background, and every round the attacker
    /// steps forward, the defender shakes (or dodges) and the hp counts down; the fight ends with the
    /// winner's and the loser's animation. Positions are relative to the parent component.
    /// </summary>
    public class FFightScene : FScene
    {
        /// <summary>
        /// The length of one round in milliseconds. Round i (counting from 0) starts at i × 1400,
        /// so the third round starts at 2800.
        /// </summary>
        public const int ROUND_TIMER = 1400;

        public Color BackColor = Color.white;
        public FImage BackImage;
        public Color? BackImageColor;
        public bool ShadowFollowCharacter = true;

        /// <summary>
        /// The hp and round values that Draw shows. SetData seeds them from the teams' starting hp
        /// and sets the round to 0.
        /// </summary>
        public int current_leftHp;
        public int current_rightHp;
        public int current_round;

        private FImage m_background;
        private FImage m_foreground;
        private FImage m_shadow;
        private FFightData m_left;
        private FFightData m_right;
        private string m_leftName;
        private string m_rightName;
        private FFightAnimation m_animation;
        private bool m_isPlaying;
        /// <summary>
        /// The last ground position recorded for each sprite. Draw draws one shadow per entry.
        /// </summary>
        private readonly Dictionary<FSprite, Vector2> m_shadows = new Dictionary<FSprite, Vector2>();

        public FFightScene(ComponentBase parent, float width, float height)
            : base(parent, width, height)
        {
        }

        /// <summary>
        /// Returns the mean position of the sprites. An empty list gives (0,0) instead of throwing
        /// from Average.
        /// </summary>
        public static Vector2 FindCenterPoint(List<FSprite> sprites)
        {
            if (sprites.Count == 0)
                return Vector2.zero;
            return new Vector2(sprites.Average(o => o.X), sprites.Average(o => o.Y));
        }

        /// <summary>
        /// Place of a team member: three to a row, the left team on the left half facing right.
        /// </summary>
        public Vector2 ComputeSpriteLocation(int index, int count, bool isLeft, int offsetY)
        {
            // Column 0 sits nearest the middle of the scene. With Width 1280 and Height 720, left
            // index 0 lands at x 320+70 = 390 and index 4 at (320, 432+60 = 492); right index 0
            // lands at x 960−70 = 890.
            int column = index % 3, row = index / 3;
            float x = (isLeft ? Width / 4 : Width * 3 / 4) + (column - 1) * 70 * (isLeft ? -1 : 1);
            return new Vector2(x, Height * 0.6f + row * 60 + offsetY);
        }

        public void SetData(FImage background, FImage foreground, FFightData left, FFightData right,
            FightRound[] rounds, bool isLeftWin, string leftName, string rightName)
        {
            m_background = background;
            m_foreground = foreground;
            // The shadow image is loaded again on every SetData call.
            m_shadow = FContent.LoadImage(FContent.PATH_UI + "战斗界面-1280point/Shadow.png");
            m_left = left;
            m_right = right;
            m_leftName = leftName;
            m_rightName = rightName;
            current_leftHp = left.Hp;
            current_rightHp = right.Hp;
            current_round = 0;
            // These public look settings return to their defaults, so a reused scene does not keep
            // the last fight's tint or background image.
            BackColor = Color.white;
            BackImage = null;
            BackImageColor = null;
            ShadowFollowCharacter = true;
            m_isPlaying = false;
            // Clearing the shadows keeps the sprites of an earlier fight from leaving shadows
            // behind.
            m_shadows.Clear();
            Place(left.Sprites, true);
            Place(right.Sprites, false);

            m_animation = new FFightAnimation(this, left.Sprites, right.Sprites);
            // t is the start time of the current round. leftHp and rightHp are the hp before it,
            // so each round's loss can be found by subtraction.
            int t = 0, leftHp = left.Hp, rightHp = right.Hp;
            for (int i = 0; i < rounds.Length; i++)
            {
                FightRound round = rounds[i];
                // The side that lost more hp was attacked. For example, with hp 100/80 going to
                // 100/65, left loses 0 and right loses 15, so left attacks for 15. When neither
                // side loses hp, left counts as the attacker and the right side shows a Miss.
                bool leftAttack = leftHp - round.LeftHp <= rightHp - round.RightHp;
                int damage = leftAttack ? rightHp - round.RightHp : leftHp - round.LeftHp;
                // Within a round, the label shows for 0–100 ms, the attacker steps out during
                // 0–120 and back during 120–240, and the hit, miss and hp changes begin at 240.
                m_animation.SetRound(t, t + 100, i + 1);
                Spell spell = Templates.GetSpellTemplate(round.SkillId);
                if (spell != null)
                    m_animation.SkillName(t, t + FFightAnimation.SKILLNAME_TEXT_TOTAL_TIMER / 2, leftAttack, spell.Name);
                m_animation.BeginAttack(t, t + 120, leftAttack).EndAttack(t + 120, t + 240, leftAttack);
                if (damage > 0)
                {
                    // !leftAttack picks the defender's side, which shakes and shows the red damage
                    // number.
                    m_animation.Shake(t + 240, t + 640, !leftAttack)
                        .FloatText(t + 240, t + 240 + FFightAnimation.FLOAT_TEXT_TOTAL_TIMER, !leftAttack, "-" + damage, Color.red);
                }
                else
                {
                    m_animation.Miss(t + 240, t + 540, !leftAttack);
                }
                // Both hp bars are animated every round, including the one that did not change, so
                // each side always ends the round at the server's value.
                m_animation.SetHp(t + 240, t + 240 + FFightAnimation.HP_ANIMATION_TOTAL_TIMER, true, round.LeftHp)
                    .SetHp(t + 240, t + 240 + FFightAnimation.HP_ANIMATION_TOTAL_TIMER, false, round.RightHp);
                // The next round's losses are measured from this round's results.
                leftHp = round.LeftHp;
                rightHp = round.RightHp;
                t += ROUND_TIMER;
            }
            // After three rounds t is 4200, so the winner animates from 4200 to 6400 and the loser
            // from 4200 to 7200.
            m_animation.Win(t, t + 2200, isLeftWin).Lost(t, t + 3000, !isLeftWin);
        }

        private void Place(List<FSprite> sprites, bool isLeft)
        {
            for (int i = 0; i < sprites.Count; i++)
            {
                Vector2 v = ComputeSpriteLocation(i, sprites.Count, isLeft, 0);
                sprites[i].X = v.x;
                sprites[i].Y = v.y;
                sprites[i].Direction = isLeft ? SpriteDirection.Right : SpriteDirection.Left;
                sprites[i].Walk(200);
            }
        }

        /// <summary>
        /// True once the fight has played to its end (the winner's and the loser's animation).
        /// </summary>
        public bool IsDone
        {
            // Stays false before SetData and after OnClosed, because both leave the animation
            // null.
            get { return m_animation != null && m_animation.IsDone; }
        }

        /// <summary>
        /// The form has loaded its images: the fight starts.
        /// </summary>
        public void OnFloatDone()
        {
            // Playback starts only if SetData has already built an animation.
            m_isPlaying = m_animation != null;
        }

        public void OnClosed()
        {
            m_isPlaying = false;
            m_animation = null;
        }

        public override void Update(int milliseconds)
        {
            // Until SetData has given the scene its teams, it neither updates nor draws.
            if (m_left == null)
                return;
            // The sprites below keep updating while the timeline waits for OnFloatDone, so the
            // teams move before the fight starts.
            if (m_isPlaying && m_animation != null)
                m_animation.Update(milliseconds);
            foreach (FSprite sprite in m_left.Sprites.Concat(m_right.Sprites))
            {
                sprite.Update(milliseconds);
                // With ShadowFollowCharacter off, each shadow stays where it was first recorded.
                if (ShadowFollowCharacter || !m_shadows.ContainsKey(sprite))
                    m_shadows[sprite] = new Vector2(sprite.X, sprite.Y);
            }
            base.Update(milliseconds);
        }

        public override void Draw(FGraphics g)
        {
            if (m_left == null)
                return;
            float x = Parent.X, y = Parent.Y;
            if (m_background != null)
                g.Draw(m_background, x, y, BackColor, 10);
            if (BackImage != null)
                g.Draw(BackImage, x, y, BackImageColor ?? Color.white, 11);
            foreach (Vector2 v in m_shadows.Values)
                g.Draw(m_shadow, x + v.x - m_shadow.Width / 2f, y + v.y - m_shadow.Height / 2f, 99);
            foreach (FSprite sprite in m_left.Sprites.Concat(m_right.Sprites))
                sprite.Draw(g, x, y);
            if (m_foreground != null)
                g.Draw(m_foreground, x, y, 105);

            g.Text(m_leftName, x + 20, y + 20, Color.white);
            g.AnchorRightText(m_rightName, x + Width - 20, y + 20, Color.white);
            g.Text(current_leftHp.ToString(), x + 20, y + 60, Color.white);
            g.AnchorRightText(current_rightHp.ToString(), x + Width - 20, y + 60, Color.white);
            // Round 0 means no round has begun, so no number is drawn.
            if (current_round > 0)
                g.CenterText(current_round.ToString(), x + Width / 2, y + 40, Color.white);
            if (m_animation != null)
                m_animation.Draw(g);
            base.Draw(g);
        }
    }
}
