/*
 * Data holders for images. An FImage has outer and internal sizes plus a list of FImageSheet
 * entries, and each sheet names a texture and gives bounds, position, size and draw scale.
 * FGlyphImage adds glyph advance and bearing metrics for horizontal and vertical layout. The
 * setters are internal, so only code in this assembly fills these values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AdvGame.FScene.Graphics
{
	public class FImage
	{
        public string Inculde
        {
            get;
            internal set;
        }

        public bool IsSheetTexture
        {
            get;
            internal set;
        }


        public List<FImageSheet> Sheets { get; private set; }

        public int Width
        {
            get;
            internal set;
        }

        public int Height
        {
            get;
            internal set;
        }

        public int InternalWidth
        {
            get;
            internal set;
        }

        public int InternalHeight
        {
            get;
            internal set;
        }

		public FImage()
		{
			// Sheets starts empty and has a private setter, so it is never null and callers add to
			// this same list.
			Sheets = new List<FImageSheet>();
		}
	}

	public class FImageSheet
	{
        public string TextureInculde
        {
            get;
            internal set;
        }

        public Rect Bounds
        {
            get;
            internal set;
        }


		public float X
        {
            get;
            internal set;
        }

        public float Y
        {
            get;
            internal set;
        }

        public int Width
        {
            get;
            internal set;
        }
        
        public int Height
		{
            get;
            internal set;
        }

        public Vector2 DrawScale
        {
            get;
            internal set;
        }
    }

    public class FGlyphImage : FImage
    {
        public float HorizontalAdvance { get; internal set; }
        public float HorizontalBearingX { get; internal set; }
        public float HorizontalBearingY { get; internal set; }
        public float VerticalAdvance { get; internal set; }
        public float VerticalBearingX { get; internal set; }
        public float VerticalBearingY { get; internal set; }
    }

}
