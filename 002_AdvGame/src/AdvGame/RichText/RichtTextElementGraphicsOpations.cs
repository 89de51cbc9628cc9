/*
 * Holds the drawing state passed through every rich text call in one draw: the graphics target,
 * the current color and scale, and the pen offset that elements read and RichTextBlock moves.
 */
using UnityEngine;

namespace AdvGame.RichText
{
    public class RichtTextElementGraphicsOpations
    {
        public bool IsBold
        {
            get;
            set;
        }

        public Color DrawColor
        {
            get;
            set;
        }

        public Vector2 DrawScale
        {
            get;
            set;
        }

        public AdvGame.FScene.Graphics.FGraphics Graphics
        {
            get;
            set;
        }

        public float DrawOffsetX
        {
            get;
            set;
        }

        public float DrawOffsetY
        {
            get;
            set;
        }

        /// <summary>
        /// constructor
        /// </summary>
        public RichtTextElementGraphicsOpations()
        {
            // Without any nesting elements, text draws white at scale 1. Both offsets start at 0.
            DrawColor = Color.white;
            DrawScale = Vector2.one;
        }
    }
}
