/*
 * Sets the draw scale for nested elements the same way the color element sets color: Enter saves
 * and replaces the scale, and Leave restores it.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace AdvGame.RichText
{
    public class RichTextElementScale : RichTextElement
    {
        private Vector2 m_tempScale;
        private Vector2 m_selfScale;

        public RichTextElementScale(RichTextBlock block) : base(block)
        {
            m_selfScale = Vector2.one;
        }

        public override void ProcessAttribute(string attributeName, string value)
        {
            // The names "x" and "y" match in any case. Values parse with the invariant culture, so
            // "1.5" works whatever the device locale.
            switch (attributeName.ToLower())
            {
                case "x":
                    m_selfScale = new Vector2(float.Parse(value, CultureInfo.InvariantCulture), m_selfScale.y);
                    break;
                case "y":
                    m_selfScale = new Vector2(m_selfScale.x, float.Parse(value, CultureInfo.InvariantCulture));
                    break;
            }
        }

        public override void Enter(RichtTextElementGraphicsOpations opations)
        {
            // String and image sizes measured while this is active use this scale too.
            m_tempScale = opations.DrawScale;
            opations.DrawScale = m_selfScale;
        }

        public override void Leave(RichtTextElementGraphicsOpations opations)
        {
            opations.DrawScale = m_tempScale;
        }
    }
}
