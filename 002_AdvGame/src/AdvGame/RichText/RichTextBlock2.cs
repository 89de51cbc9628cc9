/*
 * Holds a list of element calls, taken from RTFParser or from the AddString/End builder, and
 * replays them against one shared RichtTextElementGraphicsOpations2 to measure and draw rich text
 * with wrapping. Each call's Method writes size functions, and optionally draw actions, into the
 * options object. Only calls with no MinusCall, which are the Enter calls, are laid out; Leave
 * calls run only to change state such as colour. ComputeSize and OnDraw share the same wrapping
 * logic, but only OnDraw runs the draw actions and the background.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using UnityEngine;

namespace AdvGame.RichText
{
    public class RichTextBlock2 : ComponentBase
    {
        #region property
        public System.Collections.Generic.List<RichTextElementCall2> Calls { get; private set; }
        public RichtTextElementGraphicsOpations2 Opations { get; private set; }
        public Vector2 Size { get; private set; }
        public int MaxWidth { get; set; }
        public int MaxHeight { get; private set; }
        public float Leading { get; set; }
        private string m_text;
        /// <summary>
        /// The text is parsed again only when the new value differs from the stored one. Assigning
        /// the same string again does not rebuild Calls, even after Clear or AddString has changed
        /// them.
        /// </summary>
        public string Text
        {
            get { return m_text; }
            set
            {
                if (m_text != value)
                {
                    m_text = value;
                    RTFParser.Generate(this,m_text);
                }
            }
        }
        public string InnerText
        {
            get
            {
                var builder = new StringBuilder();
                foreach (var call in this.Calls)
                {
                    if (call.Element is RichTextElementString2)
                    {
                        builder.Append((call.Element as RichTextElementString2).Content);
                    }
                }
                return builder.ToString();
            }
        }
        FImage m_background;
        #endregion
        #region public method
        public RichTextBlock2(FrmBase parent, FImage bakcground = null, int layerDepth = 300)
            :base(parent)
        {
            m_background = bakcground;
            Opations = new RichtTextElementGraphicsOpations2();
            Calls = new System.Collections.Generic.List<RichTextElementCall2>();
            Leading = 6;
            // int.MaxValue means no width-based wrapping; a line breaks only at newline elements.
            MaxWidth = int.MaxValue;
            Opations.LayerDepth = layerDepth;
        }
        /// <summary>
        /// Walks every piece: if it would pass MaxWidth, DrawOffsetY moves down by the tallest
        /// piece on the current line plus Leading. Example with MaxWidth 100 and Leading 6: pieces
        /// 60x20 and then 50x24 give offsets 60, then a wrap to Y 26, then 50, so Size is (50,24)
        /// and MaxHeight is 26+24 = 50. Size describes the last line only, because x and y reset on
        /// every wrap.
        /// </summary>
        public void ComputeSize()
        {
            float x = 0;
            float y = 0;
            Opations.DrawOffsetX = 0;
            Opations.DrawOffsetY = 0;
            foreach (var call in this.Calls)
            {
                // The lists are cleared before each call so that a piece only ever sees the sizes
                // and steps produced by that call.
                Opations.DrawSteps.Clear();
                Opations.DrawSizes.Clear();
                call.Method(Opations);
                if (call.MinusCall == null)
                {
                    for (int i = 0; i < Opations.DrawSizes.Count; i++)
                    {
                        var size = Opations.DrawSizes[i]();
                        if (Opations.DrawOffsetX + size.x > MaxWidth)
                        {
                            Opations.DrawOffsetX = 0f;
                            Opations.DrawOffsetY = Opations.DrawOffsetY + y + Leading;
                            x = 0;
                            y = 0;
                        }
                        // A newline's size is MaxWidth + 1 (float.MaxValue while MaxWidth is unset), which forces the wrap above; its width
                        // is then not added.
                        if (!(call.Element is RichTextElementNewLine2))
                        {
                            Opations.DrawOffsetX = Opations.DrawOffsetX + size.x;
                            if (x < Opations.DrawOffsetX)
                            {
                                x = Opations.DrawOffsetX;
                            }
                            if (y < size.y)
                            {
                                y = size.y;
                            }
                        }
                        else
                        {
                            Opations.DrawOffsetX = 0;
                        }
                    }
                }
            }
            Size = new Vector2(x, y);
            this.MaxHeight = (int)(Opations.DrawOffsetY + y);
        }
        #endregion
        #region event handle
        protected override void OnDraw(FGraphics g)
        {
            float x = 0;
            float y = 0;
            // Steps read Graphics from the options object, so it must be set before any call is
            // replayed.
            Opations.Graphics = g;
            Opations.DrawOffsetX = 0;
            Opations.DrawOffsetY = 0;
            foreach (var call in this.Calls)
            {
                Opations.DrawSteps.Clear();
                Opations.DrawSizes.Clear();
                call.Method(Opations);
                if (call.MinusCall == null)
                {
                    for (int i = 0; i < Opations.DrawSizes.Count; i++)
                    {
                        var ss = Opations.DrawSizes[i]();
                        // An element may give sizes without matching draw steps; such pieces still
                        // take up space but draw nothing.
                        var step = Opations.DrawSteps.Count <= i ? null : Opations.DrawSteps[i];
                        if (Opations.DrawOffsetX + ss.x > MaxWidth)
                        {
                            Opations.DrawOffsetX = 0f;
                            Opations.DrawOffsetY = Opations.DrawOffsetY + y + Leading;
                            x = 0;
                            y = 0;
                        }
                        if (!(call.Element is RichTextElementNewLine2))
                        {
                            if (step != null)
                            {
                                step();
                            }
                            Opations.DrawOffsetX = Opations.DrawOffsetX + ss.x;
                            if (x < Opations.DrawOffsetX)
                            {
                                x = Opations.DrawOffsetX;
                            }
                            if (y < ss.y)
                            {
                                y = ss.y;
                            }
                        }
                        else
                        {
                            Opations.DrawOffsetX = 0;
                        }
                    }
                }
            }
            Size = new Vector2(x, y);
            // The background is stretched across the measured width of the last line plus 20,
            // starting 10 units to the left of and 4 above the block.
            if (m_background != null && this.Size.x > 0)
            {
                g.ScaleXDraw(m_background, this.X - 10, this.Y - 4, 4, 5, 20 + x, Opations.LayerDepth);
            }
        }
        #endregion
        #region private method
        #endregion
        #region define method
        /// <summary>
        /// Only the emitted calls are removed; Leave calls still waiting from AddString stay on
        /// m_layouts until End.
        /// </summary>
        public RichTextBlock2 Clear()
        {
            this.Calls.Clear();
            return this;
        }
        /// <summary>
        /// Appends pending Leave calls in reverse order. Example:
        /// AddString("a").AddString("b").End() gives colour-a, string-a, colour-b and string-b
        /// Enter calls, then string-b, colour-b, string-a and colour-a Leave calls.
        /// </summary>
        public RichTextBlock2 End()
        {
            while (m_layouts.Count > 0)
            {
                this.Calls.Add(m_layouts.Pop());
            }
            return this;
        }
        /// <summary>
        /// A null color defaults to white. The colour is entered before the string and must be left
        /// after it, so the Leave calls are stacked in that reverse order.
        /// </summary>
        public RichTextBlock2 AddString(string content, Color? color = null)
        {
            Color c = color == null ? Color.white : (Color)color;
            var ec = new RichTextElementColor2(this);
            ec.Color = c;
            var es = new RichTextElementString2(this);
            es.Content = content;
            var ec1 = new RichTextElementCall2(ec, ec.Enter, null);
            var ec2 = new RichTextElementCall2(ec, ec.Leave, ec1);
            var es1 = new RichTextElementCall2(es, es.Enter, null);
            var es2 = new RichTextElementCall2(es, es.Leave, es1);
            this.Calls.Add(ec1);
            this.Calls.Add(es1);
            m_layouts.Push(ec2);
            m_layouts.Push(es2);
            return this;
        }
        #endregion
        private Stack<RichTextElementCall2> m_layouts = new Stack<RichTextElementCall2>();
    }
}
