/*
 * Base for UI components owned by a parent form, which subclasses extend by overriding OnUpdate,
 * OnDraw and Dispose. Update always adds to the elapsed time, but calls OnUpdate only when the
 * component is enabled or IsDisenableCanClock is set. Draw multiplies the component's opacity by
 * the parent's. It skips hidden components, greys out disabled ones, and moves X/Y by an offset
 * only while OnDraw runs.
 */
#region

using System;
using AdvGame.FScene.Graphics;
using UnityEngine;

#endregion

namespace AdvGame.View
{
    public abstract class ComponentBase : IDisposable
    {
        public string GuidName { get;set; }

        public int GuidIndex { get; set; }

        public ComponentBase(FrmBase parent)
        {
            Parent = parent;
        }

        public int FloatX { get; set; }

        public int FloatY { get; set; }

        public int ElapseMilliseconds { get; private set; }

        private float m_opacity = 1f;

        public float Opacity
        {
            get { return m_opacity; }
            set { m_opacity = value; }
        }

        public virtual Vector2 Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }

        public virtual float X { get; set; }

        public virtual float Y { get; set; }

        public virtual float Height { get; set; }

        public virtual float Width { get; set; }

        public FrmBase Parent { get; private set; }

        private bool m_isEnable = true;

        public virtual  bool IsEnable
        {
            get { return m_isEnable; }
            set { m_isEnable = value; }
        }

        public virtual bool IsDisenableCanClock { get;set; }

        private bool m_isVisual = true;

        public virtual bool IsVisval
        {
            get { return m_isVisual; }
            set { m_isVisual = value; }
        }

        /// <summary>
        /// The finalizer calls the virtual Dispose, so a subclass's Dispose can also run from here.
        /// </summary>
        ~ComponentBase()
        {
            Dispose();
        }

        public void Update(int milliseconds)
        {
            // Elapsed time grows even while disabled: two 16 ms calls on a disabled component give
            // 32 without calling OnUpdate.
            ElapseMilliseconds += milliseconds;
            if (IsEnable||IsDisenableCanClock)
            {
                OnUpdate(milliseconds);
            }
            
        }

        public void Draw(FGraphics g)
        {
            // A component at 0.5 in a parent at 0.8 draws at 0.4. Afterwards opacity is set back
            // to the parent's value.
            g.Opacity = Opacity * Parent.Opacity;
            Draw(g, 0, 0);
            g.Opacity = Parent.Opacity;
        }

        public void Draw(FGraphics g,float offsetX,float offsetY)
        {
            if (IsVisval == false)
                return;
            if (IsEnable==false)
            {
                g.Mode = DrawMode.Grey;
            }

            // The offset is added so OnDraw can use X/Y directly, then subtracted.
            this.X += offsetX;
            this.Y += offsetY;
            OnDraw(g);

            this.X -= offsetX;
            this.Y -= offsetY;
            // The mode is reset to Normal even if it was not Grey, but hidden components return
            // before this line.
            g.Mode = DrawMode.Normal;
        }

        protected virtual void OnUpdate(int milliseconds)
        {
        }

        protected virtual void OnDraw(FGraphics g)
        {
        }

        virtual public void Dispose()
        {
        }
        
        private Vector2 _scale = Vector2.one;
    }
}
