/*
 * Mutable drawing state shared by every element call while a RichTextBlock2 is measured or drawn.
 * Enter and Leave calls change colour, scale, boldness and offsets here, and each call adds its
 * piece sizes and draw actions to the two lists, which the block clears before each call.
 */
using System;
using System.Collections.Generic;
using AdvGame.FScene.Graphics;
using UnityEngine;

namespace AdvGame.RichText
{
    public class RichtTextElementGraphicsOpations2
    {
        #region property
        public bool IsBold { get; set; }
        public Color DrawColor { get; set; }
        public Vector2 DrawScale { get; set; }
        public FGraphics Graphics { get; set; }
        public float DrawOffsetX { get; set; }
        public float DrawOffsetY { get; set; }
        public int LayerDepth { get; set; }
        public List<Func<Vector2>> DrawSizes { get; private set; }
        public List<Action> DrawSteps { get; private set; }
        #endregion
        /// <summary>
        /// Defaults to white and unscaled so text written before any colour or scale element still
        /// shows.
        /// </summary>
        public RichtTextElementGraphicsOpations2()
        {
            this.DrawColor = Color.white;
            this.DrawScale = Vector2.one;
            DrawSizes = new List<Func<Vector2>>();
            DrawSteps = new List<Action>();
        }
    }
}
