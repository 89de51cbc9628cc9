/*
 * Shows progress as one frame out of an image sequence, chosen from CurrentValue as a fraction of
 * the sequence length.
 */
using System;
using DogSE.Library.Log;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using UnityEngine;

namespace AdvGame.View.Components
{
    sealed class CFrameProcess : ComponentBase
    {
        int m_layerDepth = 0;
        private FImage[] m_images;

        public CFrameProcess(FrmBase parent,FImage[] images,int layerDepth = 120) : base(parent)
        {
            if (images == null || images.Length == 0)
                throw new NullReferenceException("images");
            
            this.m_images = images;
            this.m_layerDepth = layerDepth;
        }

        public CFrameProcess(FrmBase parent, string animationHead, string basePath, int frame, int nameLength=4,int layerDepth = 120) : base(parent)
        {
            m_images = new FImage[frame];
            for(int i = 1;i <= frame;i++)
            {
                // Frames are numbered from 1 and zero-padded to nameLength digits. With nameLength
                // 4, frame 12 loads basePath + animationHead + 0012.png.
                string index = string.Format("{0:D" + nameLength + "}", i);
                string path = string.Format("{0}{1}{2}.png", basePath, animationHead, index);
                m_images[i - 1] = FContent.LoadImage(path);
            }
            Scale = new Vector2(1, 1);

            this.m_layerDepth = layerDepth;
        }

        public FImage[] Images { get { return m_images; } }
        private float currentValue;
        public float CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                currentValue = value;
                // The index is truncated and clamped into range: with 10 frames, 0.35 gives frame
                // 3 and 1.0 gives 10, clamped to 9. Until CurrentValue is first set, frame 0 is
                // drawn.
                fid = (int)((currentValue) * m_images.Length);
                if (fid < 0)
                    fid = 0;
                if (fid >= m_images.Length)
                    fid = m_images.Length - 1;

            }
        }

        int fid;

        protected override void OnDraw(FGraphics g)
        {
            float x = Parent.X + X;
            float y = Parent.Y + Y;
            g.Draw(m_images[fid], x, y, m_layerDepth);

            base.OnDraw(g);
        }
    }
}
