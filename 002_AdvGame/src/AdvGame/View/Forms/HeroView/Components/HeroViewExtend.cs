/*
 * Extension methods turn a QualityType into a frame file name or a text colour, falling back to
 * null or black for other values. SubComponentManager keeps children in coordinates local to a
 * parent component and shifts each child by the parent's position only around its Update or Draw
 * call, then puts it back, so the children move with the parent. The ScaleDraw variants also add
 * an offset proportional to (1 - scale) to pull positions toward a centre.
 */
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Common;
using AdvGame.FScene.Graphics;
using UnityEngine;

namespace AdvGame.View.Forms.HeroView.Components
{
    /// <summary>
    /// Maps item quality to its frame image and text colour; Gold and SplashGold share both the same
    /// image and the same colour.
    /// </summary>
    static class HeroViewExtend
    {
        /// <summary>
        /// 获取装备品质背景图
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetQualityTypePng(this QualityType type)
        {
            switch (type)
            {
                case QualityType.White: return "WhiteLight.png";
                case QualityType.Green: return "GreenLight.png";
                case QualityType.Blue: return "BlueLight.png";
                case QualityType.Purple: return "violetLight.png";
                case QualityType.Gold: return "YellowLight.png";
                case QualityType.SplashGold: return "YellowLight.png";
                // Callers must handle null before building a path from the result.
                default: return null;
            }
        }

        /// <summary>
        /// 获取装备品质颜色
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static Color GetQualityColor(this QualityType type)
        {
            switch (type)
            {
                // Channels are divided by 255f to give the 0-1 range Color expects: e.g. 110/255f
                // is about 0.431.
                case QualityType.White: return new Color(88 / 255f, 78 / 255f, 42 / 255f);
                case QualityType.Green: return new Color(45 / 255f, 160 / 255f, 30 / 255f);
                case QualityType.Blue: return new Color(34 / 255f, 110 / 255f, 188 / 255f);
                case QualityType.Purple: return new Color(130 / 255f, 42 / 255f, 177 / 255f);
                case QualityType.Gold: return new Color(255 / 255f, 110 / 255f, 12 / 255f);
                case QualityType.SplashGold: return new Color(255 / 255f, 110 / 255f, 12 / 255f);
                default: return Color.black;
            }
        }
    }
    /// <summary>
    /// 组件管理器
    /// </summary>
    class SubComponentManager
    {
        private readonly List<ComponentBase> components = new List<ComponentBase>();
        private readonly ComponentBase m_parent;

        public SubComponentManager(ComponentBase parent)
        {
            m_parent = parent;
        }

        public void Add(ComponentBase component)
        {
            components.Add(component);
        }

        public void Remove(ComponentBase component)
        {
            components.Remove(component);
        }

        public void RemoveByType(Type type)
        {
            // Matches the exact runtime type only; subclasses of type are kept.
            components.RemoveAll(o => o.GetType() == type);
        }

        public void Update(int milliseconds)
        {
            // Walks backwards, so removing the current child during its Update does not skip the
            // ones still to run.
            for (int i = components.Count - 1; i > -1; --i)
            {
                var c = components[i];
                // Example: parent X 100 and child X 20 give 120 during Update, then 20 again; any
                // move the child makes to itself stays in local terms.
                c.X += m_parent.X;
                c.Y += m_parent.Y;
                c.Update(milliseconds);
                c.X -= m_parent.X;
                c.Y -= m_parent.Y;
            }
        }

        public void Clear()
        {
            components.Clear();
        }

        public void ScaleDraw(FGraphics g, float parentCenterX, float parentCenterY, float scale, float trueX = 0,
            float trueY = 0)
        {
            foreach (var c in components)
            {
                var tx = c.X;
                var ty = c.Y;
                // Example: c.X 50, trueX 0, centre 30, scale 0.5 give xOffset 10, so with parent X
                // 100 the child draws at 140. Only the position changes; g gets no scale, and the
                // saved values restore the child exactly.
                float xOffset = (c.X - trueX - parentCenterX) * (1 - scale);
                float yOffset = (c.Y - trueY - parentCenterY) * (1 - scale);
                c.X = c.X + (m_parent.X - xOffset);
                c.Y = c.Y + (m_parent.Y - yOffset);
                c.Draw(g);
                c.X = tx;
                c.Y = ty;
            }
        }

        public void ScaleDraw2(FGraphics g, float parentCenterX, float parentCenterY, float scale)
        {
            foreach (var c in components)
            {
                var tx = c.X;
                var ty = c.Y;
                // Uses the parent position and the child's half width, and adds the offset: parent
                // X 100, width 40, centre 0 and scale 0.5 give 60, so a child at 10 draws at 170.
                var xOffset = (m_parent.X + c.Width / 2f + parentCenterX) * (1 - scale);
                var yOffset = (m_parent.Y + c.Height / 2f + parentCenterY) * (1 - scale);
                c.X += m_parent.X + xOffset;
                c.Y += m_parent.Y + yOffset;
                c.Draw(g);
                c.X = tx;
                c.Y = ty;
            }
        }

        public void Draw(FGraphics g)
        {
            foreach (var c in components)
            {
                c.X += m_parent.X;
                c.Y += m_parent.Y;
                c.Draw(g);
                c.X -= m_parent.X;
                c.Y -= m_parent.Y;
            }
        }

        public void Draw(FGraphics g, float offsetX, float offsetY)
        {
            foreach (var c in components)
            {
                var tx = c.X;
                var ty = c.Y;
                // Restores saved values rather than subtracting, so no float rounding builds up
                // across frames.
                c.X = c.X + (m_parent.X + offsetX);
                c.Y = c.Y + (m_parent.Y + offsetY);
                c.Draw(g);
                c.X = tx;
                c.Y = ty;
            }
        }
    }
}
