/*
 * Plain mutable record with only public fields: two strings, two colors, an integer position, two
 * widths and a channel id; it has no behavior.
 */
using Adventure.Client.Entity.Common;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using UnityEngine;

namespace AdvGame.View.Forms.Acfun
{
    internal class AcfunBullteItem
    {
        public int X;
        public int Y;
        public string PlayerName;
        public string Content;
        public int Width;
        public Color Color;
        public Color PlayerColor;
        public int ChanneclId;
        public int NameWidth;
    }
}
