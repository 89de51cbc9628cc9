/*
 * Sets the draw color for the elements nested inside it. Enter saves the current color and
 * installs its own, and Leave puts the saved one back. Its color starts as opaque white and can be
 * changed through Color or one channel attribute at a time.
 */
using System;
using AdvGame.FScene.Graphics;
using UnityEngine;

namespace AdvGame.RichText
{
    public class RichTextElementColor : RichTextElement
    {
        private Color m_tempColor;
        private Color m_selfColor;

        public Color Color
        {
            get
            {
                return m_selfColor;
            }

            set
            {
                this.m_selfColor = value;
            }
        }

        public RichTextElementColor(RichTextBlock block)
            : base(block)
        {
            m_selfColor = new Color(1, 1, 1, 1);
        }


        public override void ProcessAttribute(string attributeName, string value)
        {
            // Names match in any case, and unknown names are ignored. Each value is an integer
            // from 0 to 255 scaled to 0 to 1, so "128" gives about 0.502, and a non-number makes
            // int.Parse throw.
            switch (attributeName.ToLower())
            {
                case "r":
                    m_selfColor = new Color(int.Parse(value) / 255f, m_selfColor.g, m_selfColor.b, m_selfColor.a);
                    break;
                case "g":
                    m_selfColor = new Color(m_selfColor.r, int.Parse(value) / 255f, m_selfColor.b, m_selfColor.a);
                    break;
                case "b":
                    m_selfColor = new Color(m_selfColor.r, m_selfColor.g, int.Parse(value) / 255f, m_selfColor.a);
                    break;
                case "a":
                    m_selfColor = new Color(m_selfColor.r, m_selfColor.g, m_selfColor.b, int.Parse(value) / 255f);
                    break;
            }
        }

        /// <summary>
        /// 进入，保存颜色上下文环境，目前仅保存了颜色 ，颜色的优先级为 Calss Color < Element Label Attribute 颜色
        /// </summary>
        /// <param name="opations"></param>
        public override void Enter(RichtTextElementGraphicsOpations opations)
        {
            // Only one saved color is kept per element, so each Enter needs its Leave before the
            // same element is entered again.
            m_tempColor = opations.DrawColor;
            opations.DrawColor = m_selfColor;
        }

        /// <summary>
        /// 离开，还原颜色上下文环境 ，颜色的优先级为 Calss Color < Element Label Attribute 颜色
        /// </summary>
        /// <param name="opations"></param>
        public override void Leave(RichtTextElementGraphicsOpations opations)
        {
            opations.DrawColor = m_tempColor;
        }
    }
}
