/*
 * Builds a panel of stacked text rows over an optional background image, one CTextArea per
 * non-empty input string and a null placeholder for each empty one, so list indexes always match
 * the input. The constructor fixes widths and colours, and SetPosition then lays the rows out top
 * to bottom from the panel's X and Y. Height and GetTextsPosition use the same arithmetic: each
 * text area adds its text height plus LineSpan, and each null adds EmptyLineSpan. Update, draw,
 * layer depth and visibility changes are forwarded to every non-null row.
 */
using System.Collections.Generic;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using AdvGame.View.Components;
using UnityEngine;

namespace AdvGame.RichText
{
    public class MultiRichText :ComponentBase
    {
        private FImage backImage;

        /// <summary>
        /// Holds one entry per input string; null marks an empty string that takes EmptyLineSpan of
        /// vertical space but draws nothing.
        /// </summary>
        private List<CTextArea> textList;

        /// <summary>
        /// colors is indexed with the same index as texts, so it needs an entry for every non-empty
        /// text. A width of 0 makes the panel as wide as its widest auto-sized row.
        /// </summary>
        public MultiRichText(FrmBase parent, FImage backImg, List<string> texts, List<Color> colors, int width)
            : base(parent)
        {
            textList = new List<CTextArea>();
            backImage = backImg;
            float w = 0f;
            for (int i = 0; i < texts.Count; i++)
            {
                if (!string.IsNullOrEmpty(texts[i]))
                {
                    CTextArea textArea = new CTextArea(parent,110);
                    // A positive width turns off auto width and allows wrapping, so every row has
                    // exactly that width.
                    if (width > 0)
                    {
                        textArea.AutoWidth = false;
                        textArea.AllowMultiLine = true;
                        textArea.Width = width;
                    }
                    textArea.Text = texts[i];
                    textArea.FontColor = colors[i];
                    textList.Add(textArea);
                    if (textArea.Width > w)
                    {
                        w = textArea.Width;
                    }
                }
                else
                {
                    textList.Add(null);
                }
            }
            if (width == 0)
            {
                Width = (int)w;
            }
            else
            {
                Width = width;
            }
            FilletSize = 10;
            TextOffsetX = 5;
        }

        protected override void OnUpdate(int milliseconds)
        {
            for (int i = 0; i < textList.Count; i++)
            {
                if (textList[i] != null)
                {
                    textList[i].Update(milliseconds);
                }
            }
            base.OnUpdate(milliseconds);
        }

        #region public field
        public int FilletSize { get; set; }

        /// <summary>
        /// Computed once and then cached in m_height, so later changes to LineSpan, EmptyLineSpan
        /// or row text are not reflected. A total of 0 is never cached and is recomputed on each
        /// read. Example: rows of height 20 and 30 around one empty entry, with LineSpan 4 and
        /// EmptyLineSpan 10, give 20+4+10+30+4 = 68.
        /// </summary>
        public int Height
        {
            get
            {
                if (m_height > 0)
                {
                    return m_height;
                }
                int tempH = 0;
                if (textList != null)
                {
                    for (int i = 0; i < textList.Count; i++)
                    {
                        if (textList[i] == null)
                        {
                            tempH += EmptyLineSpan;
                            continue;
                        }
                        tempH += textList[i].GetTextHeight();
                        tempH += LineSpan;
                    }
                }
                m_height = tempH;
                return m_height;
            }
        }
        /// <summary>
        /// Zero means not yet computed; Height overwrites it with the first positive total.
        /// </summary>
        public int m_height = 0;
        #endregion

        #region 图形绘制
        /// <summary>
        /// The background is drawn relative to the parent, starts 10 units above the panel and is
        /// 10 units taller, with FilletSize used for all four corner margins of the grid draw.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            if (backImage != null)
            {
                g.GridDraw(backImage, Parent.X + X, Parent.Y + Y - 10, FilletSize, FilletSize, FilletSize, FilletSize, Width, Height + 10, layerDepth);
            }
            for (int i = 0; i < textList.Count; i++)
            {
                if (textList[i] != null)
                {
                    textList[i].Draw(g);
                }
            }
            base.OnDraw(g);
        }

        public int LineSpan { get; set; }
        public int EmptyLineSpan { get; set; }
        public int TextOffsetX { get; set; }

        public int Width { get; set; }

        private int layerDepth;

        /// <summary>
        /// Pushes the new depth down to each existing row; the background uses the stored value
        /// when it is drawn.
        /// </summary>
        public virtual int LayerDepth
        {
            get
            {
                return layerDepth;
            }
            set
            {
                foreach (var item in textList)
                {
                    if (item != null)
                    {
                        item.LayerDepth = value;
                    }
                }
                layerDepth = value;
            }
        }

        public override bool IsVisval
        {
            get
            {
                return base.IsVisval;
            }
            set
            {
                base.IsVisval = value;
                if (textList != null)
                {
                    for (int i = 0; i < textList.Count; i++)
                    {
                        CTextArea textArea = textList[i];
                        if (textArea != null)
                        {
                            textArea.IsVisval = value;
                        }
                    }
                }
            }
        }

        #endregion

        #region public方法
        /// <summary>
        /// Each row is placed at TextOffsetX from the panel's left edge and below the rows before
        /// it, using the same spacing that Height adds up. This must run before GetTextsPosition
        /// reports the positions of real rows.
        /// </summary>
        public virtual void SetPosition(float x, float y)
        {
            this.X = x;
            this.Y = y;
            float tempH = 0;
            for (int i = 0; i < textList.Count; i++)
            {
                var txt = textList[i];
                if (txt != null)
                {
                    txt.SetXY(this.X + TextOffsetX, this.Y + tempH);
                    tempH += txt.GetTextHeight();
                    tempH += LineSpan;
                }
                else
                {
                    tempH += EmptyLineSpan;
                }
            }
        }

        /// <summary>
        /// Real rows report the coordinates SetPosition gave their text areas.
        /// </summary>
        public List<Vector2> GetTextsPosition()
        {
            List<Vector2> result = new List<Vector2>();
            float tempH = 0;
            foreach (var item in textList)
            {
                // A null entry for an empty text has no text area; it reports the position
                // SetPosition leaves for the gap, so every row keeps its index.
                if (item != null)
                {
                    result.Add(new Vector2(item.X, item.Y));
                    tempH += item.GetTextHeight() + LineSpan;
                }
                else
                {
                    result.Add(new Vector2(this.X + TextOffsetX, this.Y + tempH));
                    tempH += EmptyLineSpan;
                }
            }
            return result;
        }
        #endregion

    }
}
