using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Adventure.Client.Entity.Template;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.View;
using UnityEngine;

namespace AdvGame.FScene
{
    /// <summary>
    /// The adventure view: the level's sky-to-ground colours, the team's heroes walking on the left
    /// towards the level's monsters on the right. The parent's Y is the ground line; the scene reaches
    /// Height above it. Sprite X is relative to the parent, sprite Y relative to the form.
    /// </summary>
    public class FDefaultScene : FScene
    {
        private const int SPRITE_SPACE = 80;

        private readonly List<FSprite> m_heros = new List<FSprite>();
        private readonly List<FSprite> m_monsters = new List<FSprite>();
        private Color m_topColor = Color.white;
        private Color m_bottomColor = Color.white;
        private FImage m_foreground;

        public FDefaultScene(ComponentBase parent, float width, float height)
            : base(parent, width, height)
        {
        }

        public void SetData(ILevelTemplate template, FImage foreground)
        {
            m_topColor = ParseColor(template.BackgroundTopColor, m_topColor);
            m_bottomColor = ParseColor(template.BackgroundButtonColor, m_bottomColor);
            m_foreground = foreground;
            m_monsters.Clear();
            if (template.HeroIconId != null)
            {
                for (int i = 0; i < template.HeroIconId.Count; i++)
                {
                    FSprite sprite = FSprite.CreateSpriteByID(template.HeroIconId[i], Parent);
                    sprite.X = Width - SPRITE_SPACE / 2 - i * SPRITE_SPACE;
                    sprite.Y = Parent.Y;
                    sprite.Direction = SpriteDirection.Left;
                    m_monsters.Add(sprite);
                }
            }
        }

        /// <summary>
        /// Where the team's heroes stand (their feet).
        /// </summary>
        public IEnumerable<Vector2> GetFightHeroLocation()
        {
            return m_heros.Select(o => new Vector2(o.X, o.Y)).ToArray();
        }

        /// <summary>
        /// A tap on the scene: the hero standing where it was tapped hops once and gives the main
        /// screen's click reward for its place in the team (0 is the front hero, on the right).
        /// </summary>
        public void HeroSkip()
        {
            float x = FInput.MouseX - Parent.Parent.X - Parent.X;
            for (int i = 0; i < m_heros.Count; i++)
            {
                if (System.Math.Abs(m_heros[i].X - x) <= SPRITE_SPACE / 2)
                {
                    m_heros[i].MakeJump(400, 1, 0, 40);
                    Parent.Parent.Game.FrmAdv.AddSkipReward(i);
                    return;
                }
            }
        }

        public override void Update(int milliseconds)
        {
            // The team is read every frame, so a change of the fighting heroes shows at once.
            int[] ids = GameCenter.Controller.Model.HeroTeam.Heros.Where(o => o.IsOutFight).Select(o => o.IconId).ToArray();
            if (!ids.SequenceEqual(m_heros.Select(o => o.ID)))
            {
                m_heros.Clear();
                for (int i = 0; i < ids.Length; i++)
                {
                    FSprite sprite = FSprite.CreateSpriteByID(ids[i], Parent);
                    sprite.Direction = SpriteDirection.Right;
                    sprite.Walk(200);
                    m_heros.Add(sprite);
                }
            }
            for (int i = 0; i < m_heros.Count; i++)
            {
                m_heros[i].X = SPRITE_SPACE / 2 + (m_heros.Count - 1 - i) * SPRITE_SPACE;
                m_heros[i].Y = Parent.Y;
                m_heros[i].Update(milliseconds);
            }
            foreach (FSprite sprite in m_monsters)
            {
                sprite.Update(milliseconds);
            }
            base.Update(milliseconds);
        }

        public override void Draw(FGraphics g)
        {
            float x = Parent.Parent.X + Parent.X, y = Parent.Parent.Y + Parent.Y;
            g.FillRectangle(new Rect(x, y - Height, Width, Height), m_topColor, m_bottomColor, 1);
            foreach (FSprite sprite in m_monsters.Concat(m_heros))
            {
                sprite.Draw(g, Parent.X, 0);
            }
            if (m_foreground != null)
            {
                g.Draw(m_foreground, x, y - m_foreground.Height, 105);
            }
            base.Draw(g);
        }

        /// <summary>
        /// "#rrggbb" as the tables write it; anything else keeps the old colour.
        /// </summary>
        private static Color ParseColor(string text, Color old)
        {
            int v;
            if (text == null || text.Length != 7 || text[0] != '#' || !int.TryParse(text.Substring(1), NumberStyles.HexNumber, null, out v))
                return old;
            return new Color(((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f, 1f);
        }
    }
}
