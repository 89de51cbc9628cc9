/*
 * Implements a check box on top of the zoom button. Each click flips IsChecked, and a tick image
 * is drawn over the background while checked.
 */
using DogSE.Library.Log;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using UnityEngine;

namespace AdvGame.View.Components
{
    /// <summary>
    /// 选择事件
    /// </summary>
    /// <param name="isChecked"></param>
    public delegate void CheckBoxValueChanged(bool isChecked);

    class CCheckBox : CButtonZoom
    {
        FImage imgTick;

        public CCheckBox(FrmBase parent, FImage background, FImage tick)
            : base(parent, background, null, 0, 0, 0)
        {
            this.imgTick = tick;
        }

        bool isChecked = false;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // OnCheckedChange is raised on every assignment, even when the value does not
                // change.
                isChecked = value;
                if (OnCheckedChange != null)
                {
                    OnCheckedChange(IsChecked);
                }
            }
        }


        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);
            float x = Parent.X + X;
            float y = Parent.Y + Y;
            if (IsChecked)
            {
                // The tick is centred horizontally, moved 3 pixels left and aligned to the bottom.
                // A 40-wide background and 20-wide tick place it at x + 7.
                g.Draw(imgTick, x + (m_normal.Width - imgTick.Width) / 2 - 3, y + m_normal.Height - imgTick.Height, null, null, 0, null, 0);
            }
        }

        public override void FireClick()
        {
            // The state flips before base.FireClick, so it changes even when Click is suppressed
            // by Game.IsEnableEvent or the Interval throttle.
            IsChecked = !IsChecked;
            base.FireClick();
        }

        public event CheckBoxValueChanged OnCheckedChange;
    }
}
