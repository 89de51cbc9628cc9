/*
 * Queues one leg for a single image, with speed equal to the distance divided by the duration in
 * units per second; 300 across in 500 ms gives 600 per second. A new CImage is placed at start,
 * and the animation is enabled, made visible and started with its splash state reset.
 */
using AdvGame.FScene.Graphics;
using DogSE.Library.Log;
using System.Collections.Generic;
using UnityEngine;

namespace AdvGame.View.Components
{
    public static class CFlyAnimationExtend
    {
        public static void Flay(this CFlyAnimation ani, FImage image, UnityEngine.Vector2 start, UnityEngine.Vector2 end, int timeMS = 500, float scale = 1.0f)
        {
            ani.IsEnable = true;
            ani.IsVisval = true;

            Logs.Info("start fly. start {0} end {1} time {2}    speed {3}   scale {4}", start, end, timeMS, (start.x - end.x / timeMS / 1000f) + ":" + (start.y - end.y / timeMS / 1000f), scale);
            ani.Destinations.Enqueue(end);
            ani.Scales.Enqueue(new UnityEngine.Vector2(scale, scale));
            ani.Speeds.Enqueue(new UnityEngine.Vector2((end.x - start.x) / timeMS * 1000, (end.y - start.y) / timeMS * 1000));
            ani.ResetOverSplashSetting();

            CImage cImage = new CImage(ani.Parent);
            cImage.Image = image;
            cImage.X = start.x;
            cImage.Y = start.y;

            ani.StartFly(new List<ComponentBase> { cImage });
        }
    }
}
