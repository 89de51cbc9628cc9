/*
 * Builds a line of colored text from a flat list of enter and leave calls and lays it out while
 * drawing. AddString appends a color enter and a string enter to Calls and parks the matching
 * leave calls on a stack. End moves the parked leaves into Calls, last pushed first, so the calls
 * nest. OnDraw runs every call against one shared options object carrying color, scale and the pen
 * offset, wraps at MaxWidth, and records Size.
 */
using System.Collections.Generic;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using UnityEngine;

namespace AdvGame.RichText
{
    public class RichTextBlock : ComponentBase
    {
        private string m_text;
        private FImage m_background;
        /// <summary>
        /// Holds the leave calls waiting for End, with the innermost on top.
        /// </summary>
        private Stack<RichTextElementCall> m_layouts = new Stack<RichTextElementCall>();

        public List<RichTextElementCall> Calls
        {
            get;
            private set;
        }

        public RichtTextElementGraphicsOpations Opations
        {
            get;
            private set;
        }

        public Vector2 Size
        {
            get;
            private set;
        }

        public int MaxWidth
        {
            get;
            set;
        }

        public float Leading
        {
            get;
            set;
        }

        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                if (m_text != value)
                {
                    m_text = value;
                }
            }
        }

        public RichTextBlock(FrmBase parent, FImage bakcground) : base(parent)
        {
            m_background = bakcground;
            Opations = new RichtTextElementGraphicsOpations();
            Calls = new List<RichTextElementCall>();
            // int.MaxValue means no wrapping until a width is set.
            MaxWidth = int.MaxValue;
        }

        protected override void OnDraw(FGraphics g)
        {
            float maxWidth = 0;
            float maxHeight = 0;
            float totalHeight = 0;

            Opations.Graphics = g;

            foreach (RichTextElementCall call in Calls)
            {
                // Each call runs first, with the pen where it currently stands. Only then is the
                // offset recorded, and the pen moved for enter calls.
                call.Method(Opations);

                if (call.MinusCall == null)
                {
                    call.DrawOffsetX = Opations.DrawOffsetX;
                    call.DrawOffsetY = Opations.DrawOffsetY;

                    var size = call.Element.GetSize(Opations);

                    // Wrapping sends the pen to x 0 and down by the tallest element on the line
                    // plus Leading.
                    if (Opations.DrawOffsetX + size.x > this.MaxWidth)
                    {
                        Opations.DrawOffsetX = 0;
                        Opations.DrawOffsetY = Opations.DrawOffsetY + maxHeight + Leading;
                        totalHeight = totalHeight + maxHeight + Leading;
                        maxHeight = 0;
                    }

                    Opations.DrawOffsetX = Opations.DrawOffsetX + size.x;

                    if (maxWidth < Opations.DrawOffsetX)
                    {
                        maxWidth = Opations.DrawOffsetX;
                    }

                    if (maxHeight < size.y)
                    {
                        maxHeight = size.y;
                    }
                }
                else if (!(call.Element is RichTextElementString))
                {
                    // A leave call of a non-string element puts the pen back where its enter
                    // began. The outermost color leave therefore returns the pen to the block's
                    // start, so the next draw begins from there again. String leaves keep the pen
                    // where it is, so text runs on.
                    Opations.DrawOffsetX = call.MinusCall.DrawOffsetX;
                    Opations.DrawOffsetY = call.MinusCall.DrawOffsetY;
                }
            }

            Size = new Vector2(maxWidth, totalHeight + maxHeight);

            if (m_background != null && Size.x > 0)
            {
                g.ScaleXDraw(m_background, X - 10, Y - 4, 4, 5, 20 + maxWidth);
            }
        }

        /// <summary>
        /// 清空所有数据
        /// </summary>
        /// <returns></returns>
        public RichTextBlock Clear()
        {
            Calls.Clear();
            return this;
        }


        /// <summary>
        /// Call this after the last AddString. Until then, Calls holds no leave calls, and the
        /// color set by the last string stays in the shared options.
        /// </summary>
        public RichTextBlock End()
        {
            while (m_layouts.Count > 0)
            {
                Calls.Add(m_layouts.Pop());
            }
            return this;
        }

        public RichTextBlock AddString(string content, Color? color = null)
        {
            // A missing color means white.
            Color drawColor = color ?? Color.white;
            var ecolor = new RichTextElementColor(this);
            ecolor.Color = drawColor;

            var estr = new RichTextElementString(this);
            estr.Content = content;

            var ecolor_call = new RichTextElementCall(ecolor, ecolor.Enter, null);
            var ecolor_call_minus = new RichTextElementCall(ecolor, ecolor.Leave, ecolor_call);

            var estr_call = new RichTextElementCall(estr, estr.Enter, null);
            var estr_call_minus = new RichTextElementCall(estr, estr.Leave, estr_call);

            Calls.Add(ecolor_call);
            Calls.Add(estr_call);

            // Pushing the color leave before the string leave makes End emit the string leave
            // first. For two strings the order is: color1, string1, color2, string2, string2
            // leave, color2 leave, string1 leave, color1 leave.
            m_layouts.Push(ecolor_call_minus);
            m_layouts.Push(estr_call_minus);
            return this;
        }
    }
}
