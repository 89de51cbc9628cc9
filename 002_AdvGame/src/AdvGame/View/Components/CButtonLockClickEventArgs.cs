/*
 * Carries whether the lock button was locked at the moment it was clicked.
 */
using System;
using AdvGame.FScene.Graphics;

namespace AdvGame.View.Components
{
    public class CButtonLockClickEventArgs : EventArgs
    {
        /// <summary>
        /// 是否处于锁定状态
        /// </summary>
        public bool IsLock { get; set; }
    }
}
