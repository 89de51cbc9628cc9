/*
 * Plays a looping comet effect made of three comets, each described by three keyframes of frame,
 * opacity, offset, angle, scale and flip. Draw is both the clock and the renderer: it draws every
 * comet whose first-to-last keyframe span contains the counter, then advances the counter and
 * wraps it to 0 after 150. ComputeDrawInfo linearly interpolates between the pair of keyframes
 * around the current frame and adds a fixed screen anchor. Animation speed therefore follows how
 * often Draw is called.
 */
using System.Collections.Generic;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using UnityEngine;

namespace AdvGame.View.Forms.Login
{
    internal class LoadingParticle_2 : LoadingParticle
    {
        // Fields
        private int frametimer;
        private FImage imgComet;
        /// <summary>
        /// Each list must hold exactly three keyframes in increasing frame order, because
        /// ComputeDrawInfo reads indices 0 to 2. Equal frames in a pair would make its divisor
        /// zero.
        /// </summary>
        private List<LoadingParticle_2_info> infos1 = new List<LoadingParticle_2_info>();
        private List<LoadingParticle_2_info> infos2 = new List<LoadingParticle_2_info>();
        private List<LoadingParticle_2_info> infos3 = new List<LoadingParticle_2_info>();

        // Methods
        public LoadingParticle_2()
        {
            this.infos1.Add(new LoadingParticle_2_info { 
                frame = 0x3a,
                o = 0.8f,
                x = 75.95f,
                y = 178.85f,
                angle = 30f,
                scale = 0.617f,
                isFilpx = true
            });
            this.infos1.Add(new LoadingParticle_2_info { 
                frame = 100,
                o = 1f,
                x = -229.8f,
                y = -77.7f,
                angle = 60f,
                scale = 0.617f,
                isFilpx = true
            });
            // A negative end opacity makes the comet fade out before its last frame. Between
            // frames 100 and 140 at frame 120, num is 0.5 and o = 1 + (-2.2 * 0.5) = -0.1.
            this.infos1.Add(new LoadingParticle_2_info { 
                frame = 140,
                o = -1.2f,
                x = -393f,
                y = -359f,
                angle = 72f,
                scale = 0.617f,
                isFilpx = true
            });
            this.infos2.Add(new LoadingParticle_2_info { 
                frame = 0x5c,
                o = 1f,
                x = 396.7f,
                y = -34.5f,
                angle = 10f,
                scale = 0.802f,
                isFilpx = true
            });
            this.infos2.Add(new LoadingParticle_2_info { 
                frame = 0x7a,
                o = 1f,
                x = 22.40000153f,
                y = -125f,
                angle = 30f,
                scale = 0.802f,
                isFilpx = true
            });
            this.infos2.Add(new LoadingParticle_2_info { 
                frame = 150,
                o = -0.5f,
                x = -343.6999817f,
                y = -196.9f,
                angle = 50f,
                scale = 0.802f,
                isFilpx = true
            });
            // These keyframes leave isFilpx at false, so this comet is drawn unflipped.
            this.infos3.Add(new LoadingParticle_2_info { 
                frame = 0,
                o = 0f,
                x = -734f,
                y = -0.5f,
                angle = -5.2f,
                scale = 1f
            });
            this.infos3.Add(new LoadingParticle_2_info { 
                frame = 40,
                o = 1.2f,
                x = -147.4499969f,
                y = -35f,
                angle = -46.90000153f,
                scale = 1f
            });
            this.infos3.Add(new LoadingParticle_2_info { 
                frame = 0x52,
                o = -1f,
                x = 283f,
                y = -341.8500061f,
                angle = -62f,
                scale = 1f
            });
            this.imgComet = FContent.LoadImage(FContent.PATH_UI + "login/comet.png");
        }

        /// <summary>
        /// Uses the second segment once the frame reaches the middle keyframe, and the first
        /// segment otherwise.
        /// </summary>
        private LoadingParticle_2_info ComputeDrawInfo(int frame, List<LoadingParticle_2_info> list)
        {
            LoadingParticle_2_info info;
            LoadingParticle_2_info info2;
            if (frame >= list[1].frame)
            {
                info = list[1];
                info2 = list[2];
            }
            else
            {
                info = list[0];
                info2 = list[1];
            }
            // Example for infos2 at frame 107: 107 < 0x7a, so the first segment runs from 0x5c to
            // 0x7a and num = 15 / 30 = 0.5. Then x = 396.7 + (22.4 - 396.7) * 0.5 + 445 = 654.55.
            float num = ((float) (frame - info.frame)) / ((float) (info2.frame - info.frame));
            return new LoadingParticle_2_info { 
                x = (info.x + ((info2.x - info.x) * num)) + 445f,
                y = (info.y + ((info2.y - info.y) * num)) + 1085f,
                angle = info.angle + ((info2.angle - info.angle) * num),
                scale = info.scale + ((info2.scale - info.scale) * num),
                o = info.o + ((info2.o - info.o) * num),
                isFilpx = info.isFilpx
            };
        }

        public override void Draw(FGraphics g)
        {
            // The upper bound is exclusive, so num stays below 1 and a comet is never drawn at its
            // last keyframe.
            if ((this.frametimer >= this.infos1[0].frame) && (this.frametimer < this.infos1[2].frame))
            {
                LoadingParticle_2_info info = this.ComputeDrawInfo(this.frametimer, this.infos1);
                // A negative X scale mirrors the comet horizontally. The pivot is at the image
                // origin, and the rotation is the interpolated angle.
                g.Draw(this.imgComet, info.x, info.y, new Color?(new Color(1f, 1f, 1f, info.o)), new Vector2?(Vector2.zero), (double) info.angle, new Vector2?((info.isFilpx ? new Vector2(-1f, 1f) : Vector2.one) * info.scale), 0, new Rect?(), null, true, true);
            }
            if ((this.frametimer >= this.infos2[0].frame) && (this.frametimer < this.infos2[2].frame))
            {
                LoadingParticle_2_info info2 = this.ComputeDrawInfo(this.frametimer, this.infos2);
                g.Draw(this.imgComet, info2.x, info2.y, new Color?(new Color(1f, 1f, 1f, info2.o)), new Vector2?(Vector2.zero), (double) info2.angle, new Vector2?((info2.isFilpx ? new Vector2(-1f, 1f) : Vector2.one) * info2.scale), 0, new Rect?(), null, true, true);
            }
            if ((this.frametimer >= this.infos3[0].frame) && (this.frametimer < this.infos3[2].frame))
            {
                LoadingParticle_2_info info3 = this.ComputeDrawInfo(this.frametimer, this.infos3);
                g.Draw(this.imgComet, info3.x, info3.y, new Color?(new Color(1f, 1f, 1f, info3.o)), new Vector2?(Vector2.zero), (double) info3.angle, new Vector2?((info3.isFilpx ? new Vector2(-1f, 1f) : Vector2.one) * info3.scale), 0, new Rect?(), null, true, true);
            }
            // The counter advances after drawing, so frame 150 is drawn and the next increment to
            // 151 wraps it to 0. Each loop is therefore 151 draws long.
            this.frametimer++;
            if (this.frametimer > 150)
            {
                this.frametimer = 0;
            }
        }
    }
}
