/*
 * Shows a small debug panel with frames per second, allocated memory, server time and client
 * version. Frames are counted over one-second windows, and the count is published through the
 * static FPS property. The form starts hidden.
 */
using System;
using UnityEngine;
using AdvGame.FScene.Input;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using DogSE.Library.Util;
using DogSE.Library.Time;
using Adventure.Client.Logic.Controller;

namespace AdvGame.View.Forms
{
    class FrmInfo : FrmBase
    {
        public override FrmType Type
        {
            get { return FrmType.Top; }
        }
        public override string[] UsingImageRoot
        {
            get { return new string[] { }; }
        }

        /// <summary>
        /// Frames counted in the last full window; it stays 0 until the first second has passed.
        /// </summary>
        public static int FPS { get; private set; }

        public FrmInfo(Game game) : base(game)
        {
            timeleft = 1000f;
            IsVisable = false;
            version = GameController.Version.ToString();
        }

        int frames;
        float timeleft;
        string format;
        Color fpsColor;
        string version = "1.0.0.0";

        /// <summary>
        /// Counts frames until 1000 ms have passed, then publishes the count and resets both. Any
        /// overshoot is dropped rather than carried into the next window. For example, 45 frames
        /// gives "45 FPS" in green, 20 gives yellow and 8 gives red.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            timeleft -= milliseconds;
            frames++;
            //更新间隔（1秒）
            if (timeleft <= 0)
            {
                FPS = frames;
                format = string.Format("{0} FPS", FPS);
                if (FPS < 10)
                {
                    fpsColor = Color.red;
                }
                else if (FPS < 30)
                {
                    fpsColor = Color.yellow;
                }
                else
                {
                    fpsColor = Color.green;
                }
                timeleft = 1000;
                frames = 0;
            }
        }

        /// <summary>
        /// Draws four rows 30 pixels apart on a 120-pixel translucent square. Memory is shown in
        /// whole megabytes. The time and version rows turn red while the network connection is
        /// down.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            g.FillRectangle(new Rect(0, 0, 120, 120), new Color(0, 0, 0, 0.7f));
            g.Text(format, 0, 0, fpsColor);
            g.Text((Profiler.GetTotalAllocatedMemory() / 1024 / 1024) + " Mem", 0, 30, Color.green);
            Color c = GameCenter.Controller.Net.Connected ? Color.green : Color.red;
            g.Text(OneServer.NowTime.ToString("HH:mm:ss"), 0, 60, c);
            g.Text(version, 0, 90, c);
        }
    }
}
