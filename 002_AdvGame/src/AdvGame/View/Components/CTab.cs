/*
 * Draws a horizontal strip of equal-width tab cells, each holding either text or an image centred
 * on a shared background image. Tabs are kept in a list, each tab's Index equals its position, and
 * the clear-then-set steps leave at most one tab active. A click inside the strip maps its x
 * offset to a tab and runs that tab's callback. The tab becomes active only if the callback
 * returns true. Select activates a tab directly and ignores the callback's result. Drawing paints
 * inactive cells with the pressed image first and the active cell last with the normal image, so
 * the active cell is drawn on top.
 */
using System;
using AdvGame.FScene.Graphics;
using System.Collections.Generic;
using AdvGame.FScene.Input;
using UnityEngine;

namespace AdvGame.View.Components
{
    /// <summary>
    /// Base type for one tab: Index is its slot in the strip, and Callback decides whether a click
    /// may select it.
    /// </summary>
    abstract class Tab
    {
        public int Index;

        public bool IsActive;

        public Func<bool> Callback;

        /// <summary>
        /// Size of the label content, used to centre the label inside its cell.
        /// </summary>
        public abstract Vector2 GetSize();

        public abstract void Draw(FGraphics g, int x, int y);
    }

    class ImageTab : Tab
    {
        public FImage Image;

        public override void Draw(FGraphics g, int x, int y)
        {
            g.Draw(this.Image, x, y, 0);
        }

        public ImageTab(FImage image, Func<bool> callback)
        {
            this.Image = image;
            this.Callback = callback;
        }

        public override Vector2 GetSize()
        {
            return new Vector2(this.Image.Width, this.Image.Height);
        }
    }

    class StringTab : Tab
    {

        public string Text;

        public override void Draw(FGraphics g, int x, int y)
        {
            g.Text(this.Text, x, y);
        }

        public StringTab(string text, Func<bool> callback)
        {
            this.Text = text;
            this.Callback = callback;
        }

        public override Vector2 GetSize()
        {
            return FGraphics.MeasureString(this.Text);
        }
    }

    public class CTab : ComponentBase
    {
        private FImage m_normal;
        private FImage m_pressed;

        private List<Tab> m_tabs;

        public int TabWidth
        {
            get;
            set;
        }

        public int TabHeight
        {
            get;
            set;
        }

        public CTab(FrmBase parent, FImage normal, FImage pressed)
            : base(parent)
        {
            // The cell size starts as the normal image's size and can be changed later through
            // TabWidth and TabHeight.
            this.TabWidth = normal.Width;
			this.TabHeight = normal.Height;
			this.m_tabs = new List<Tab>();
            this.m_normal = normal;
            this.m_pressed = pressed;
        }

        /// <summary>
        /// Returns the position of the first active tab, or -1 when none is active, for example
        /// before any Select or successful click.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                for (int i = 0; i < this.m_tabs.Count; i++)
                {
                    if (this.m_tabs[i].IsActive)
                    {
                        return i;
                    }
                }

                return -1;
            }
        }

        public void AddTab(string name, Func<bool> callback)
        {
            // Index is taken from the current count, and tabs are only appended, so Index always
            // matches the list position.
            this.m_tabs.Add(new StringTab(name, callback) { Index = this.m_tabs.Count });
        }

        public void AddTab(FImage image, Func<bool> callback)
        {
            this.m_tabs.Add(new ImageTab(image, callback) { Index = this.m_tabs.Count });
        }

        /// <summary>
        /// An out-of-range index does nothing. Unlike a click, this marks the tab active before its
        /// callback runs and keeps it active whatever the callback returns.
        /// </summary>
        public void Select(int index)
        {
            if (index >= 0 && index < this.m_tabs.Count)
            {
                foreach (var tab in this.m_tabs)
                {
                    tab.IsActive = false;
                }

                var tabitem = this.m_tabs[index];
                tabitem.IsActive = true;

                if (tabitem.Callback != null)
                {
                    tabitem.Callback();
                }
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Clicks are handled only when no object holds FInput.handleObject or the parent form
            // holds it.
            if (FInput.handleObject == null || FInput.handleObject == Parent)
            {
                if (FInput.MouseType == FMouseType.Clicked)
                {
                    var px = Parent.X + this.X;
                    var py = Parent.Y + this.Y;
                    var x = FInput.MouseX;
                    var y = FInput.MouseY;

                    // The hit area spans Count times TabWidth from the strip's screen position;
                    // for example, 3 tabs of width 80 at px 100 accept x from 100 to 340.
                    if (x >= px && x <= px + this.m_tabs.Count * TabWidth && y >= py && y <= py + this.TabHeight)
                    {
                        // A click at x 250 gives (250-100)/80 = 1.875, truncated to tab 1; the
                        // right edge at x 340 gives 3, which the next check rejects.
                        var index = (int)((x - px) / this.TabWidth);
                        if (index >= 0 && index < this.m_tabs.Count)
                        {
                            var tab = this.m_tabs[index];
                            // A tab without a callback can never be selected by clicking.
                            if (tab != null && tab.Callback != null)
                            {
                                if (tab.Callback())
                                {
                                    foreach (var t in this.m_tabs)
                                    {
                                        t.IsActive = false;
                                    }

                                    tab.IsActive = true;
                                    // handleObject now holds this control, which is neither null
                                    // nor Parent, so the guard at the top of this method skips
                                    // later clicks until handleObject is reset.
                                    FInput.handleObject = this;
                                    
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            var px = Parent.X + this.X;
            var py = Parent.Y + this.Y;

            Tab selected = null;

         
            for (int i = 0; i < this.m_tabs.Count; i++)
            {
                Tab tab = this.m_tabs[i];
                if (!tab.IsActive)
                {
                    g.Draw(this.m_pressed, px + i * this.TabWidth, py, 0);
                    var size = tab.GetSize();
                    // Centres the label in its cell; for example, a 60-wide label in an 80-wide
                    // cell at index 2 starts at px + 160 + 10.
                    tab.Draw(g, (int)(px + i * this.TabWidth + (this.TabWidth - size.x) * 0.5f), (int)(py + (this.TabHeight - size.y) * 0.5f));
                }
                else
                {
                    selected = tab;
                }
            }

            // The active tab is drawn after the loop so it appears on top, and it is placed by its
            // Index, which equals its list position.
            if (selected != null)
            {
                g.Draw(this.m_normal, px + selected.Index * this.TabWidth, py, 0);
                var size = selected.GetSize();
                selected.Draw(g, (int)(px + selected.Index * this.TabWidth + (this.TabWidth - size.x) * 0.5f), (int)(py + (this.TabHeight - size.y) * 0.5f));
            }
        }


    }
}
