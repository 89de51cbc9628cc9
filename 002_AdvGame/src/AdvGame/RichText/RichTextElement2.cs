/*
 * Defines the elements of a rich-text block and how they act on a shared options object while the
 * block is laid out and drawn. Each element takes its tag attributes through ProcessAttribute.
 * Some elements then change the options' offset, colour or scale in Enter and put the old value
 * back in Leave. Others add closures to the options' DrawSizes and DrawSteps lists, which report a
 * size or draw something when they are called later. Those closures read the options' offset,
 * scale and colour at the time they run, not at the time they are added. RichTextElementCall2
 * stores one bound call so a sequence of Enter and Leave calls can be replayed against the
 * options.
 */
using System;
using System.Globalization;
using AdvGame.FScene.Graphics;
using UnityEngine;
namespace AdvGame.RichText
{
    /// <summary>
    /// A markup tag or text run; Enter and Leave change shared drawing state and must be called in
    /// pairs.
    /// </summary>
    public abstract class RichTextElement2
    {
        #region property
        /// <summary>
        /// The owning block: image and string steps add Block.X, Block.Y and Block.Parent.X,
        /// Block.Parent.Y to place what they draw, and the newline element reads Block.MaxWidth.
        /// </summary>
        public RichTextBlock2 Block { get; private set; }
        #endregion
        #region public method
        public RichTextElement2(RichTextBlock2 block)
        {
            this.Block = block;
        }
        /// <summary>
        /// The default ignores every attribute; the subclasses switch on the name and skip names
        /// they do not know.
        /// </summary>
        public virtual void ProcessAttribute(string attributeName, string value)
        {
        }
        /// <summary>
        /// Both base hooks do nothing, so an element that neither changes state nor adds sizes or
        /// steps needs no override.
        /// </summary>
        public virtual void Enter(RichtTextElementGraphicsOpations2 opations)
        {
        }
        public virtual void Leave(RichtTextElementGraphicsOpations2 opations)
        {
        }
        #endregion
    }
    /// <summary>
    /// Moves drawing to an absolute offset inside the block and restores the previous offset on
    /// Leave.
    /// </summary>
    class RichTextElementALocation : RichTextElement2
    {
        public RichTextElementALocation(RichTextBlock2 block)
            : base(block)
        {
        }
        #region event handle
        /// <summary>
        /// Target offset from the x and y attributes; a missing attribute stays 0, so a tag with
        /// only x also moves drawing to y 0.
        /// </summary>
        float m_x;
        float m_y;
        /// <summary>
        /// The offset seen at Enter, which Leave writes back.
        /// </summary>
        float m_tempX;
        float m_tempY;
        public override void ProcessAttribute(string attributeName, string value)
        {
            // ToLower lets "X" and "x" both match.
            switch (attributeName.ToLower())
            {
                case "x":
                    // A non-numeric value makes float.Parse throw here.
                    m_x = float.Parse(value);
                    break;
                case "y":
                    m_y = float.Parse(value);
                    break;
            }
        }
        #region 接口
        public override void Enter(RichtTextElementGraphicsOpations2 opations)
        {
            // Saved before it is overwritten, so Leave returns to the enclosing element's offset
            // rather than to 0.
            m_tempX = opations.DrawOffsetX;
            m_tempY = opations.DrawOffsetY;
            opations.DrawOffsetX = m_x;
            opations.DrawOffsetY = m_y;
        }
        public override void Leave(RichtTextElementGraphicsOpations2 opations)
        {
            opations.DrawOffsetX = m_tempX;
            opations.DrawOffsetY = m_tempY;
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// One step in the call list; MinusCall is set only on Leave calls and points at the matching
    /// Enter.
    /// </summary>
    public class RichTextElementCall2
    {
        public RichTextElementCall2(RichTextElement2 element, Action<RichtTextElementGraphicsOpations2> method, RichTextElementCall2 minusCall)
        {
            this.Element = element;
            this.Method = method;
            this.MinusCall = minusCall;
        }
        #region property
        public RichTextElement2 Element { get; private set; }
        /// <summary>
        /// Takes the options object, so replaying a stored call applies that call's state change or
        /// adds its sizes and steps.
        /// </summary>
        public Action<RichtTextElementGraphicsOpations2> Method { get; private set; }
        public RichTextElementCall2 MinusCall { get; private set; }
        #endregion
    }
    public class RichTextElementColor2 : RichTextElement2
    {
        public RichTextElementColor2(RichTextBlock2 block)
            : base(block)
        {
            // Opaque white by default, so a tag giving only r=0 yields (0, 1, 1, 1).
            m_selfColor = new Color(1, 1, 1, 1);
        }
        #region property
        private Color m_tempColor;
        private Color m_selfColor;
        public Color Color
        {
            get { return m_selfColor; }
            set { m_selfColor = value; }
        }
        #endregion
        #region event handle
        /// <summary>
        /// Channels are 0 to 255 and scaled to 0 to 1; e.g. r=128 gives about 0.502. Non-numeric
        /// values throw.
        /// </summary>
        public override void ProcessAttribute(string attributeName, string value)
        {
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
        #region 接口
        /// <summary>
        /// Saves the incoming colour so Leave restores it; nesting works only while calls stay
        /// paired.
        /// </summary>
        public override void Enter(RichtTextElementGraphicsOpations2 opations)
        {
            m_tempColor = opations.DrawColor;
            opations.DrawColor = m_selfColor;
        }
        public override void Leave(RichtTextElementGraphicsOpations2 opations)
        {
            opations.DrawColor = m_tempColor;
        }
        #endregion
        #endregion
    }
    public class RichTextElementImage2 : RichTextElement2
    {
        public RichTextElementImage2(RichTextBlock2 block)
            : base(block)
        {
            // 0 means "derive from the image" in the size closure that Enter adds, so w and h
            // override the image's own size only when they are non-zero.
            SizeX = 0;
            SizeY = 0;
        }
        #region property
        /// <summary>
        /// Loaded from the u attribute's path; stays null when u is absent.
        /// </summary>
        public FImage Image { get; private set; }
        public int OffsetX { get; private set; }
        public int OffsetY { get; private set; }
        public int SizeX { get; private set; }
        public int SizeY { get; private set; }
        #endregion
        #region event handle
        /// <summary>
        /// Names match case-sensitively here, unlike the other elements.
        /// </summary>
        public override void ProcessAttribute(string attributeName, string value)
        {
            switch (attributeName)
            {
                case "u":
                    // The image is loaded while the attribute is parsed, so it is loaded once for
                    // the tag, not on every draw.
                    this.Image = AdvGame.FScene.Content.FContent.LoadImage(value);
                    break;
                case "x":
                    this.OffsetX = int.Parse(value);
                    break;
                case "y":
                    this.OffsetY = int.Parse(value);
                    break;
                case "w":
                    this.SizeX = int.Parse(value);
                    break;
                case "h":
                    this.SizeY = int.Parse(value);
                    break;
                default:
                    break;
            }
        }
        #region 接口
        /// <summary>
        /// Without a u attribute the image adds no size and no step, so it takes up no space.
        /// </summary>
        public override void Enter(RichtTextElementGraphicsOpations2 opations)
        {
            if (this.Image != null)
            {
                opations.DrawSizes.Add(() =>
                    {
                        // Width is the scaled image width plus OffsetX unless w is given; e.g. 40
                        // px at scale 0.5 with x=2 gives 22.
                        var x = this.SizeX == 0 ? this.Image.Width * opations.DrawScale.x + OffsetX : this.SizeX;
                        // Height follows the same rule as width; e.g. 30 px at scale y 2 with y=5
                        // gives 65. OffsetX and OffsetY therefore both move the image and enlarge
                        // the size it reports.
                        var y = this.SizeY == 0 ? this.Image.Height * opations.DrawScale.y + OffsetY : this.SizeY;
                        return new Vector2(x, y);
                    });
                // The step reads DrawOffsetX, DrawOffsetY, DrawColor and DrawScale when it runs,
                // so it uses whatever offset is current at that moment rather than the value at
                // Enter.
                opations.DrawSteps.Add(() =>
                    {
                        // Absolute position is parent plus block plus the current draw offset plus
                        // this tag's own x and y; drawn with a zero origin and no rotation.
                        opations.Graphics.Draw(Image, Block.Parent.X + Block.X + opations.DrawOffsetX + this.OffsetX, Block.Parent.Y + Block.Y + opations.DrawOffsetY + this.OffsetY,
                            opations.DrawColor, Vector2.zero, 0d, opations.DrawScale, opations.LayerDepth, null, null, true, true);
                    });

            }
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// Enter reports a width past MaxWidth so the layout loop wraps; Leave adds a zero size.
    /// </summary>
    public class RichTextElementNewLine2 : RichTextElement2
    {
        public RichTextElementNewLine2(RichTextBlock2 block)
            : base(block)
        {
        }
        #region event handle
        #region 接口
        public override void Enter(RichtTextElementGraphicsOpations2 opations)
        {
            opations.DrawSizes.Add(() =>
                {
                    // With no width limit (int.MaxValue) the reported width is float.MaxValue;
                    // otherwise it is one past the limit, e.g. MaxWidth 400 gives 401. Either
                    // value is wider than the limit.
                    return new Vector2(Block.MaxWidth == int.MaxValue ? float.MaxValue : Block.MaxWidth + 1, 1);
                });
            base.Enter(opations);
        }
        public override void Leave(RichtTextElementGraphicsOpations2 opations)
        {
            // Leave adds a 0x0 size and no draw step.
            opations.DrawSizes.Add(() =>
                {
                    return new Vector2(0, 0);
                });
            base.Leave(opations);
        }
        #endregion
        #endregion
    }
    public class RichTextElementDrawOffset : RichTextElement2
    {
        public RichTextElementDrawOffset(RichTextBlock2 block)
            : base(block)
        {
        }
        #region event handle
        /// <summary>
        /// Same fields as the absolute location element: parsed shift and the offset saved at
        /// Enter.
        /// </summary>
        float m_x;
        float m_y;
        float m_tempX;
        float m_tempY;
        public override void ProcessAttribute(string attributeName, string value)
        {
            switch (attributeName.ToLower())
            {
                case "x":
                    m_x = float.Parse(value);
                    break;
                case "y":
                    m_y = float.Parse(value);
                    break;
            }
        }
        #region 接口
        /// <summary>
        /// Shifts relative to the current offset, unlike the absolute location element.
        /// </summary>
        public override void Enter(RichtTextElementGraphicsOpations2 opations)
        {
            m_tempX = opations.DrawOffsetX;
            m_tempY = opations.DrawOffsetY;
            // E.g. a current offset of (10, 5) with x=3, y=-2 becomes (13, 3), and Leave puts back
            // (10, 5).
            opations.DrawOffsetX = m_tempX + m_x;
            opations.DrawOffsetY = m_tempY + m_y;
        }
        public override void Leave(RichtTextElementGraphicsOpations2 opations)
        {
            opations.DrawOffsetX = m_tempX;
            opations.DrawOffsetY = m_tempY;
        }
        #endregion
        #endregion
    }
    public class RichTextElementScale2 : RichTextElement2
    {
        public RichTextElementScale2(RichTextBlock2 block)
            : base(block)
        {
            // Defaults to (1, 1), so a tag giving only x=2 scales by (2, 1).
            m_selfScale = Vector2.one;
        }
        #region property
        private Vector2 m_tempScale;
        private Vector2 m_selfScale;
        #endregion
        #region event handle
        public override void ProcessAttribute(string attributeName, string value)
        {
            switch (attributeName.ToLower())
            {
                case "x":
                    // InvariantCulture makes "0.5" parse with a dot whatever the device's culture;
                    // a non-numeric value throws.
                    m_selfScale = new Vector2(float.Parse(value, CultureInfo.InvariantCulture), m_selfScale.y);
                    break;
                case "y":
                    m_selfScale = new Vector2(m_selfScale.x, float.Parse(value, CultureInfo.InvariantCulture));
                    break;
            }
        }
        #region 接口
        /// <summary>
        /// Replaces the scale instead of multiplying it, so a nested scale ignores the outer one.
        /// </summary>
        public override void Enter(RichtTextElementGraphicsOpations2 opations)
        {
            m_tempScale = opations.DrawScale;
            opations.DrawScale = m_selfScale;
        }
        public override void Leave(RichtTextElementGraphicsOpations2 opations)
        {
            opations.DrawScale = m_tempScale;
        }
        #endregion
        #endregion
    }
    public class RichTextElementString2 : RichTextElement2
    {
        public RichTextElementString2(RichTextBlock2 block)
            : base(block)
        {
        }
        #region property
        /// <summary>
        /// Enter reads Content.Length, so Content must be set before Enter runs.
        /// </summary>
        public string Content { get; set; }
        #endregion
        #region event handle
        #region 接口
        /// <summary>
        /// Counters shared by the closures; the layout loop must call sizes and steps in order,
        /// once per character, for them to track the right character.
        /// </summary>
        int index = 0;
        int scaleIndex = 0;
        public override void Enter(RichtTextElementGraphicsOpations2 opations)
        {
            // Reset on every Enter so measuring and then drawing each start at the first
            // character.
            index = 0;
            // Clearing both counters here means a second Enter, for instance a new layout pass,
            // starts again from the first character.
            scaleIndex = 0;
            // Measures and draws one character at a time so wrapping can break anywhere.
            for (int i = 0; i < this.Content.Length; i++)
            {
                opations.DrawSizes.Add(() =>
                    {
                        // The closure indexes with the shared scaleIndex, not the loop's i, so the
                        // nth size call made measures the nth character. E.g. for "ab" the first
                        // size call measures "a" whichever of the two closures it is.
                        var size = FGraphics.MeasureString(this.Content[scaleIndex].ToString(), opations.DrawScale);
                        scaleIndex++;
                        return size;
                    });
                opations.DrawSteps.Add(() =>
                    {
                        // index++ reads the character before it advances. Each character is drawn
                        // at the block position plus the current offset only, so its horizontal
                        // place comes from DrawOffsetX as it stands when this step runs.
                        opations.Graphics.Text(Content[index++].ToString(), Block.Parent.X + Block.X + opations.DrawOffsetX,
                            Block.Parent.Y + Block.Y + opations.DrawOffsetY, opations.DrawColor, Vector2.zero, 0d, opations.DrawScale, opations.LayerDepth, null);
                    });

            }
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// Each override only calls the base, so this element parses no attributes, changes no drawing
    /// state and adds no sizes or steps.
    /// </summary>
    public class RichTextElementStringStrong2 : RichTextElement2
    {
        public RichTextElementStringStrong2(RichTextBlock2 block)
            : base(block)
        {
        }
        #region property
        #endregion
        #region event handle
        public override void ProcessAttribute(string attributeName, string value)
        {
            base.ProcessAttribute(attributeName, value);
        }
        #region 接口
        public override void Enter(RichtTextElementGraphicsOpations2 opations)
        {
            base.Enter(opations);
        }
        public override void Leave(RichtTextElementGraphicsOpations2 opations)
        {
            base.Leave(opations);
        }
        #endregion
        #endregion
    }
}
