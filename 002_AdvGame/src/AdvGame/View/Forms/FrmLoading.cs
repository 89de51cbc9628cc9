/*
 * Shows a modal loading overlay. It dims the whole screen, spins an icon in the centre and takes
 * the input handler on every update. Hide only clears the visibility flag.
 */
using System;
using UnityEngine;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.Content;

namespace AdvGame.View.Forms
{
    public class FrmLoading : FrmRecordClient
    {
        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { FContent.PATH_UI + "floatmessage" }; }
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get
            {
                return Adventure.Client.Entity.Common.WimdowsType.Loading;
            }
        }

        FImage m_loading;
        int m_angle;
        public FrmLoading(Game game)
            : base(game)
        {
            m_loading = FContent.LoadImage(FContent.PATH_UI + "floatmessage/Loading.png");
        }

        /// <summary>
        /// The angle grows by 8 per update and resets to 0 once it goes past 360, so it cycles 0 to
        /// 368 regardless of frame time.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            FInput.handleObject = this;
            m_angle += 8;
            if (m_angle > 360) m_angle = 0;
        }

        protected override void OnDraw(FGraphics g)
        {
            // The dimming rectangle extends 100 pixels beyond each edge of the logical screen.
            g.FillRectangle(new Rect(-100, -100, Game.LOGIC_WIDTH + 200, Game.LOGIC_HEIGHT + 200), new Color(0, 0, 0, 0.4f));
            // With the origin at the image centre, the icon spins in place.
            g.Draw(m_loading, (Game.LOGIC_WIDTH - m_loading.Width) / 2f, (Game.LOGIC_HEIGHT - m_loading.Height) / 2f, color: Color.white, origin: new Vector2(m_loading.Width / 2, m_loading.Height / 2), rotation: m_angle);
        }

        public void Hide()
        {
            m_isVisable = false;
        }
    }
}
