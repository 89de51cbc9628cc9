/*
 * Animates a tinted dot drifting upward on the loading screen, drawn as a glow image under a
 * normal image. The constructor randomises the dot's life, scale, red tint and start position near
 * the bottom of the logical screen, then starts the first turn. Each turn flips the sideways
 * direction and hands a per-tick callback to Game.Invoke, which keeps running it until it returns
 * true. On each tick the callback moves the dot and pulses its alpha and extra scale. When the
 * turn ends, it subtracts TurnTime from Life and starts another turn while Life is not negative.
 */
using System;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using UnityEngine;

namespace AdvGame.View.Forms.Login
{
    internal class LoadingParticle_1 : LoadingParticle
    {
        // Fields
        private float x;
        private float y;
        private float r;
        private float scale;
        private Color color;
        private bool left;
        private FImage imgGlow = FContent.LoadImage(FContent.PATH_UI + "login/dot_glow.png");
        private FImage imgNormal = FContent.LoadImage(FContent.PATH_UI + "login/dot_normal.png");

        // Methods
        public LoadingParticle_1()
        {
            this.Life = UnityEngine.Random.Range(2600, 5200);
            // Random.Range's integer overload excludes its maximum, so both speeds come out as 1.
            this.YSpeed = UnityEngine.Random.Range(1, 2);
            this.XSpeed = UnityEngine.Random.Range(1, 2);
            this.Scale = UnityEngine.Random.Range(0.7f, 1.6f);
            this.r = UnityEngine.Random.Range(0.5f, 1f);
            this.x = UnityEngine.Random.Range(0f, (float) Game.LOGIC_WIDTH);
            // Starts anywhere across the width, within 300 units of the bottom edge.
            this.y = UnityEngine.Random.Range((float) (Game.LOGIC_HEIGHT - 300f), (float) Game.LOGIC_HEIGHT);
            this.Turn();
        }

        public override void Draw(FGraphics g)
        {
            Vector2 pivot = Vector2.zero;
            Vector2 scale = Vector2.one * (this.Scale + this.scale);
            g.Draw(this.imgGlow, this.x, this.y, new Color?(this.color), new Vector2?(pivot), 0.0, new Vector2?(scale), 0, new Rect?(), null, true, true);
            g.Draw(this.imgNormal, this.x, this.y, new Color?(this.color), new Vector2?(pivot), 0.0, new Vector2?(scale), 0, new Rect?(), null, true, true);
        }

        private void RandomValue()
        {
            // Turn length is drawn from 800 up to, but not including, 0x7d0.
            this.TurnTime = UnityEngine.Random.Range(800, 0x7d0);
        }

        private void Turn()
        {
            this.left = !this.left;
            this.RandomValue();
            Game.Invoke(timer => {
                // Progress through the current turn, from 0 upward. Once it exceeds 1, the turn is
                // over.
                float num = ((float) timer) / ((float) this.TurnTime);
                if (num > 1f)
                {
                    // Life is checked before it is reduced. With Life 100 and TurnTime 1500,
                    // another turn still starts and Life drops to -1400, so the turn after that is
                    // the last.
                    if (this.Life >= 0)
                    {
                        this.Life -= this.TurnTime;
                        this.Turn();
                    }
                    return true;
                }
                // With two segments, this loop turns progress into two triangular pulses. Each
                // pulse rises from 0 to 0.25 and back to 0, over progress 0–0.5 and 0.5–1. For
                // example, at progress 0.6 the second segment gives 0.6 - 0.5 = 0.1.
                int num2 = 2;
                float num3 = 0f;
                float num4 = 1f / ((float) num2);
                float num5 = 1f / ((float) num2);
                float num6 = 0f;
                float num7 = 0f;
                for (int i = 0; i < num2; i++)
                {
                    float num11 = i * num5;
                    float num12 = num5;
                    float num13 = num11 + num12;
                    num6 = 1f - num13;
                    num7 = 1f - num11;
                    if ((num >= num6) && (num <= num7))
                    {
                        float num14 = num - num6;
                        if (num14 > (num12 / 2f))
                        {
                            num3 = ((num12 / 2f) / num5) * num4;
                            num3 -= ((num14 - (num12 / 2f)) / num5) * num4;
                            break;
                        }
                        num3 = (num14 / num5) * num4;
                        break;
                    }
                }
                // Alpha peaks at 0.25 * 1.2 = 0.3, and the same pulse is added to the drawn scale.
                this.color = new Color(this.r, 1f, 1f, (num3 * 1.2f));
                this.scale = num3;
                // Each tick moves the dot by XSpeed sideways in the current direction and by
                // YSpeed upward.
                this.x += this.left ? -this.XSpeed : this.XSpeed;
                this.y -= this.YSpeed;
                return false;
            }, null);
        }

        // Properties
        public int Life { get; set; }

        public float Scale { get; set; }

        public int TurnTime { get; set; }

        public float XSpeed { get; set; }

        public float YSpeed { get; set; }
    }
}
