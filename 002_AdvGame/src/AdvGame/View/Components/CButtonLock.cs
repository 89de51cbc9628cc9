/*
 * Zoom button with a lock state. While locked it turns IsPressScale off and draws a lock image
 * after the base image, with the same layer depth and the button's CurrentScale. It still raises
 * its own Click, passing the lock flag, so handlers decide what a locked click does.
 */
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.View.Forms;
using System;
using UnityEngine;

namespace AdvGame.View.Components
{
    /// <summary>
    /// 带解锁按钮
    /// </summary>
    class CButtonLock : CButtonZoom
    {
        public bool IsLocked { get; set; }
        FImage m_lockImage;
        Vector2 m_origin;

        public CButtonLock(FrmBase parent, FImage normal, FImage lockImage, FImage disenable = null, int layerDepth = 0)
            : base(parent, normal, disenable, layerDepth)
        {
            m_lockImage = lockImage;
            m_origin = new Vector2(m_lockImage.Width / 2, m_lockImage.Height / 2);
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Cleared before the base update runs so the base sees it this frame; unlocking does
            // not set it back to true here.
            if (IsLocked)
            {
                IsPressScale = false;
            }
            base.OnUpdate(milliseconds);
        }

        /// <summary>
        /// 注册按钮点击事件
        /// </summary>
        public new event EventHandler<CButtonLockClickEventArgs> Click;
        /// <summary>
        /// 触发按钮点击事件
        /// </summary>
        public override void FireClick()
        {
            if (!Game.IsEnableEvent)
            {
                return;
            }

            // The new Click hides the base event, and the base FireClick is not called, so only
            // handlers attached to this event run.
            if (Click == null)
            {
                DogSE.Library.Log.Logs.Info("button not register Click name:{0}", this.GuidName);
            }
            else
            {
                Click(this, new CButtonLockClickEventArgs() { IsLock = IsLocked});
            }
        }
        
        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);

            if (IsLocked)
            {
                g.Draw(this.m_lockImage, Parent.X + X, Parent.Y + Y, Color.white,
                    origin: m_origin, scale: Vector2.one * CurrentScale, layerDepth: LayerDepth);
            }
        }
    }
}
