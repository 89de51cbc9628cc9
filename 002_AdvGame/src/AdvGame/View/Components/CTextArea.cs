/*
 * Renders text either on one line clipped with a trailing "..", or wrapped into several lines, and
 * can mask the text with asterisks. The layout setters Text, AutoWidth, IsPassword, FontScale and
 * AllowMultiLine all call ComputeTextSize. That method picks WrapText or ClipText, caches the
 * resulting lines and size, and updates Width and Height. Drawing only replays the cached lines at
 * the current position. With AutoWidth on, Width is first set from the measured width of the whole
 * string plus 2 pixels before the layout pass. Bounds returns the custom rectangle once one has
 * been assigned, and otherwise the rectangle recorded by the last draw.
 */
using AdvGame.FScene.Graphics;
using System.Collections.Generic;
using UnityEngine;

namespace AdvGame.View.Components
{
    public class CTextArea : ComponentBase
    {
        private string m_text = null;

        private MulitLineData m_mulitTexts = null;
        private Vector2 m_textSize;

        /// <summary>
        /// 绘制区域
        /// </summary>
        private Rect m_drawRect;

        /// <summary>
        /// 自定义区域
        /// </summary>
        private Rect m_rect;

        /// <summary>
        /// 是否使用自定义区域
        /// </summary>
        private bool m_customRect;

        private int m_layerDepth;

        private bool m_allowMultiLine;

        private bool m_isPassword;

        /// <summary>
        /// Holds one '*' per character of m_text. It is rebuilt only when Text changes while
        /// IsPassword is already true; toggling IsPassword alone does not rebuild it.
        /// </summary>
        private string m_passwordStr;

        private Vector2 m_fontScale;

        /// <summary>
        /// While true, Width is derived from the text instead of keeping its assigned value.
        /// </summary>
        private bool m_autoWidth = true;
        /// <summary>
        /// The height GetTextHeight reports when there is no measured text.
        /// </summary>
        private int m_nullFontHeight = 20;


        public int LayerDepth
        {
            get
            {
                return this.m_layerDepth;
            }
            set
            {
                this.m_layerDepth = value;
            }
        }

        public string Text
        {
            get
            {
                return this.m_text;
            }
            set
            {
                // Assigning an equal string skips both the mask rebuild and the layout pass.
                if (this.m_text != value)
                {
                    this.m_text = value;
                    if (this.IsPassword)
                    {
                        this.m_passwordStr = string.Empty;
                        // Null text gives an empty mask, and "abc" gives "***".
                        for (int i = 0; this.m_text != null && i < this.m_text.Length; i++)
                        {
                            this.m_passwordStr += "*";
                        }
                    }

                    this.ComputeTextSize();
                }
            }
        }

        public bool AutoWidth
        {
            get
            {
                return this.m_autoWidth;
            }
            set
            {
                if (this.m_autoWidth != value)
                {
                    this.m_autoWidth = value;
                    this.ComputeTextSize();
                }
            }
        }

        public bool IsPassword
        {
            get
            {
                return this.m_isPassword;
            }
            set
            {
                if (this.m_isPassword != value)
                {
                    this.m_isPassword = value;
                    ComputeTextSize();
                }
            }
        }

        public Color FontColor { get; set; }

        public Vector2 FontScale
        {
            get
            {
                return this.m_fontScale;
            }
            set
            {
                if (this.m_fontScale != value)
                {
                    this.m_fontScale = value;
                    ComputeTextSize();
                }
            }
        }

        /// <summary>
        /// 实际文字绘制区域,可设定自定义文字绘制区域
        /// </summary>
        public Rect Bounds
        {
            get
            {
                if (this.m_customRect)
                {
                    return this.m_rect;
                }
                else
                {
                    return this.m_drawRect;
                }
            }
            // m_customRect is never cleared in this class, so after the first assignment Bounds no
            // longer returns the drawn rectangle.
            set
            {
                this.m_rect = value;
                m_customRect = true;
            }
        }

        public bool AllowMultiLine
        {
            get
            {
                return this.m_allowMultiLine;
            }
            set
            {
                if (this.m_allowMultiLine != value)
                {
                    this.m_allowMultiLine = value;
                    this.ComputeTextSize();
                }
            }
        }

        public CTextArea(FrmBase frm, int layerDepth = 110)
            : base(frm)
        {
            // Setting FontScale here differs from the zero default and so runs ComputeTextSize;
            // with Text still null, that leaves an empty line array instead of null.
            Width = 100;
            this.FontColor = Color.white;

            this.m_layerDepth = layerDepth;
            this.FontScale = Vector2.one;
            // Extra pixels added per line index when drawing, and counted once per line in the
            // wrapped height.
            this.LineSpan = 4;
        }

        protected override void OnUpdate(int milliseconds)
        {
        }

        public int LineSpan
        {
            get;
            set;
        }

        protected override void OnDraw(FGraphics g)
        {
            var pX = Parent.X + this.X;
            var pY = Parent.Y + this.Y;

            // Each line is drawn at its layout Y plus i times LineSpan; for example, the third
            // line with Y 40 and LineSpan 4 is drawn 48 pixels below the top.
            if (this.m_mulitTexts != null && this.m_mulitTexts.Lines.Length > 0)
            {
                for (int i = 0; i < this.m_mulitTexts.Lines.Length; i++)
                {
                    var line = this.m_mulitTexts.Lines[i];

                    // Centred lines are placed around the horizontal middle of Width; otherwise
                    // each line starts at the left edge.
                    if (this.InCenter)
                    {
                        g.HCenterText(line.Text, pX + Width / 2f, pY + line.Y + i * this.LineSpan, this.FontColor, Vector2.zero, 0d, this.FontScale, this.m_layerDepth);
                    }
                    else
                    {
                        g.Text(line.Text, pX, pY + line.Y + i * this.LineSpan, this.FontColor, Vector2.zero, 0d, this.FontScale, this.m_layerDepth);
                    }
                }
            }

            // This rectangle is refreshed only by drawing, so Bounds reports the position from the
            // last draw rather than the current X and Y.
            m_drawRect = new Rect(pX, pY, this.m_textSize.x, this.m_textSize.y);
        }

        /// <summary>
        /// Appends characters while the scaled running width still fits; the first character that
        /// would exceed maxLineWidth is replaced by ".." and the loop stops. The size counts only
        /// the kept characters, so ".." adds no width, and the height is the tallest kept character
        /// times FontScale.y. For example, width 30 with 10-pixel characters turns "abcd" into
        /// "abc..", because 30 is not greater than 30.
        /// </summary>
        private MulitLineData ClipText(string text, float maxLineWidth)
        {
            var curOffset = 0f;
            
            var maxSize = 0f;
            var resultStr = string.Empty;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                var c_size = FGraphics.MeasureString(c.ToString());
                var size = c_size.x * this.FontScale.x;
                if (curOffset + size > maxLineWidth)
                {
                    resultStr += "..";
		   break;
                }

                resultStr += c.ToString();

                curOffset += size;

                if (maxSize < c_size.y)
                {
                    maxSize = c_size.y;
                }
            }

            MulitLineData data = new MulitLineData();
            data.Size = new Vector2(curOffset, maxSize*this.FontScale.y);
            data.Lines = new[]
            {
                new MulitLine
                {
                    Y = 0,
                    Text = resultStr
                }
            };

            return data;

        }

        /// <summary>
        /// Splits text at newlines and wherever the next scaled character would exceed
        /// maxLineWidth, recording each line's top Y. lineMaxSize is the tallest character seen so
        /// far in the whole text, not just in the current line, and it is used unscaled in the
        /// final height.
        /// </summary>
        private MulitLineData WrapText(string text, float maxLineWidth)
        {
            // A zero or negative width returns no lines and a zero size.
            if (maxLineWidth <= 0)
            {
                return new MulitLineData() {Lines = new MulitLine[0], Size = Vector2.zero};
            }
            var curOffset = 0f;
            var curY = 0f;
            var lineMaxSize = 0f;


            var renderText = string.Empty;
            var resultLines = new List<MulitLine>();
            for (int i = 0; i < text.Length; i++)
            {
                // A newline closes the current line even when it is empty, and moves down by the
                // tallest character height times FontScale.y.
                if (text[i] == '\r' || text[i] == '\n')
                {
                    resultLines.Add(new MulitLine
                    {
                        Text = renderText,
                        Y = curY,
                    });

                    curY += lineMaxSize*this.FontScale.y;
                    curOffset = 0;

                    renderText = string.Empty;
                    // A trailing newline ends the loop without adding another empty line.
                    if (i >= text.Length - 1)
                    {
                        break;
                    }

                    char t = text[i + 1];
                    // Any two adjacent newline characters count as one break, so "\r\n" is one
                    // break but "a\n\nb" also gives only two lines.
                    if (t == '\r' || t == '\n')
                    {
                        i++;
                    }

                    continue;
                }

                var size = FGraphics.MeasureString(text[i].ToString());
                var tmpOffset = curOffset + (size.x*this.FontScale.x);
                // Checking renderText forces at least one character onto each line, so a glyph
                // wider than maxLineWidth still gets a line of its own.
                if (tmpOffset > maxLineWidth && renderText.Length > 0)
                {
                    resultLines.Add(new MulitLine
                    {
                        Text = renderText,
                        Y = curY,
                    });

                    curY += lineMaxSize*this.FontScale.y;
                    curOffset = 0;
                    renderText = string.Empty;
                    // Stepping i back makes the overflowing character the first character of the
                    // next line.
                    i--;
                }
                else
                {
                    // The last character closes the final line immediately, because no later pass
                    // would flush it.
                    if (i == text.Length - 1)
                    {
                        renderText += text[i].ToString();
                        var height = size.y;
                        if (height > lineMaxSize)
                        {
                            lineMaxSize = height;
                        }

                        resultLines.Add(new MulitLine
                        {
                            Text = renderText,
                            Y = curY,
                        });
                        curY += lineMaxSize*this.FontScale.y;
                        curOffset = 0;
                        renderText = string.Empty;
                    }
                    else
                    {
                        renderText += text[i].ToString();
                        curOffset = tmpOffset;

                        var height = size.y;
                        if (height > lineMaxSize)
                        {
                            lineMaxSize = height;
                        }
                    }
                }
            }

            // Height is the Y below the last line plus the unscaled lineMaxSize plus one LineSpan
            // per line; for example, "ab\ncd" with 20-pixel glyphs, scale 1 and LineSpan 4 gives
            // 40 + 20 + 8 = 68. The width is always maxLineWidth.
            return new MulitLineData
            {
                Size = new Vector2(maxLineWidth, curY + lineMaxSize + resultLines.Count*this.LineSpan),
                Lines = resultLines.ToArray()
            };
        }

        /// <summary>
        /// Positions the text so its right edge ends at x, using the cached width; for example,
        /// width 50 and x 200 give X 150.
        /// </summary>
        public void SetAlignRight(float x, float y)
        {
            this.X = x - this.m_textSize.x;
            this.Y = y;
        }

        public Vector2 GetTextSize()
        {
            return this.m_textSize;
        }

        /// <summary>
        /// Rounds the measured height up, and falls back to m_nullFontHeight (20) when there is no
        /// text.
        /// </summary>
        public int GetTextHeight()
        {
            if (this.m_textSize.y > 0f)
            {
                return(int)Mathf.Ceil(this.m_textSize.y);
            }
            return this.m_nullFontHeight;
        }

        public bool InCenter { get; set; }


        /// <summary>
        /// Null or empty text, or an empty mask in password mode, clears the lines and zeroes the
        /// size but leaves Width and Height unchanged.
        /// </summary>
        private void ComputeTextSize()
        {
            var isCompute = true;
            if (this.IsPassword)
            {
                if (string.IsNullOrEmpty(this.m_passwordStr))
                {
                    this.m_mulitTexts = new MulitLineData() { Lines = new MulitLine[0] };
                    this.m_textSize = Vector2.zero;
                    isCompute = false;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(this.m_text))
                {
                    this.m_mulitTexts = new MulitLineData() {Lines = new MulitLine[0]};
                    this.m_textSize = Vector2.zero;
                    isCompute = false;
                }
            }

            if (isCompute)
            {
                if (this.AutoWidth)
                {
                    // Measures the whole string, scales it by FontScale.x and adds a 2-pixel
                    // margin.
                    Width = FGraphics.MeasureString(this.IsPassword ? this.m_passwordStr : this.m_text).x*this.FontScale.x+2;
                }
                this.m_mulitTexts = this.AllowMultiLine
                    ? this.WrapText(this.IsPassword ? this.m_passwordStr : this.m_text, Width)
                    : this.ClipText(this.IsPassword ? this.m_passwordStr : this.m_text, Width);
                this.m_textSize = this.m_mulitTexts.Size;

                if (this.AutoWidth)
                {
                   // Width is reset to the laid-out width: for wrapped text this is the Width just
                   // passed in, and for clipped text it is the summed width of the kept
                   // characters.
                   Width = this.m_textSize.x;
                }

                // Height always follows the layout result.
                Height = this.m_textSize.y;
            }
        }

        /// <summary>
        /// Cached layout: the total size and the lines in drawing order.
        /// </summary>
        private class MulitLineData
        {
            public Vector2 Size { get; set; }

            public MulitLine[] Lines { get; set; }
        }

        private class MulitLine
        {
            /// <summary>
            /// Top offset of the line within the control, before LineSpan is added.
            /// </summary>
            public float Y { get; set; }

            public string Text { get; set; }
        }
    }
}
