/*
 * Extends the multiline rich text with an icon and a title in front of each text row. SetPosition
 * first widens the text offset by the icon and the widest title, then sets the line gap from the
 * icon and title heights. It lets the base lay out the rows and finally places row i's icon and
 * title to the left of row i's text position. LayerDepth and OnDraw pass on to the icons and
 * titles as well.
 */
using System.Collections.Generic;
using UnityEngine;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;

namespace AdvGame.RichText
{
    /// <summary>
    /// an icon on the left, and then a multiline richtext
    /// </summary>
    public class MultiRichTextWithIcon : MultiRichText
    {
        /// <summary>
        /// Held as passed in, not copied. It must not be null, since the depth setter, drawing and
        /// positioning all walk it.
        /// </summary>
        private List<CImage> rowIcons;
        private List<CTextArea> rowTitles;
        public override int LayerDepth
        {
            get
            {
                return base.LayerDepth;
            }

            // Icons and titles get the new depth before the base text does.
            set
            {
                foreach (CImage icon in rowIcons)
                {
                    icon.LayerDepth = value;
                }

                foreach (CTextArea title in rowTitles)
                {
                    title.LayerDepth = value;
                }

                base.LayerDepth = value;
            }
        }
        public MultiRichTextWithIcon(AdvGame.View.FrmBase parent, FImage backImg, List<CImage> icons, List<string> titles, List<string> texts, List<UnityEngine.Color> titleColors, List<UnityEngine.Color> colors, int width) :
            base(parent, backImg, texts, colors, width)
        {
            rowIcons = icons;
            rowTitles = new List<CTextArea>();
            if (titles != null)
            {
                int i = 0;
                Color tColor = Color.white;
                foreach (string str in titles)
                {
                    // A color is taken only while titleColors has an entry for this index, and
                    // later titles keep the last color read. One red entry for three titles makes
                    // all three red, and no list at all leaves them white.
                    if (titleColors != null && titleColors.Count > i)
                    {
                        tColor = titleColors[i];
                    }
                    rowTitles.Add(new CTextArea(parent, 110) { Text = str, FontColor = tColor });
                    i++;
                }
            }
        }


        protected override void OnUpdate(int milliseconds)
        {
            base.OnUpdate(milliseconds);
        }


        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);
            foreach (CImage icon in rowIcons)
            {
                icon.Draw(g);
            }

            foreach (CTextArea title in rowTitles)
            {
                title.Draw(g);
            }
        }

        public override void SetPosition(float x, float y)
        {
            int iconW = 0;
            int iconH = 0;
            // Only the first icon's size is used for every row.
            if (rowIcons.Count > 0)
            {
                iconW = rowIcons[0].Image.Width;
                iconH = rowIcons[0].Image.Height;
            }
            // A 40 wide icon and a widest title of 60 give a text offset of 40 + 20 + 60 = 120.
            TextOffsetX = iconW + 20;
            int titleW = 0;
            int titleH = 0;
            foreach (CTextArea txt in rowTitles)
            {

                if (txt.Width > titleW)
                {
                    titleW = (int)txt.Width;
                }
                // Only the first title's text height is measured.
                if (titleH == 0)
                {
                    titleH = txt.GetTextHeight();
                }
            }

            TextOffsetX += titleW;
            LineSpan = 5;
            // The gap is the larger of 5 and the amount by which the icon is taller than the
            // title. A 40 high icon beside a 24 high title gives 16, while a shorter icon keeps 5.
            if (iconH > titleH)
            {
                LineSpan = iconH - titleH > 5 ? iconH - titleH : 5;
            }


            base.SetPosition(x, y);
            List<Vector2> pos = GetTextsPosition();
            int i = 0;
            foreach (Vector2 p in pos)
            {
                if (i < rowIcons.Count)
                {
                    // The icon ends where the title starts and is shifted by half the height
                    // difference plus 10. With a 40 high icon and a 24 high title, that places it
                    // at the row's y plus 2.
                    rowIcons[i].SetXY(p.x - titleW - iconW, p.y + (titleH - iconH) / 2f + 10);
                }
                if (i < rowTitles.Count)
                {
                    rowTitles[i].SetXY(p.x - titleW, p.y);
                }
                i++;
            }

            // The extra width for the icon, the title and a 40 margin is added only when
            // positioned at the origin.
            if (x == 0 && y == 0)
            {
                Width += iconW + titleW + 40;
            }
        }

        /// <summary>
        /// A title added here is placed only at the next SetPosition.
        /// </summary>
        public void AddText(CTextArea txt)
        {
            rowTitles.Add(txt);
        }
    }
}
