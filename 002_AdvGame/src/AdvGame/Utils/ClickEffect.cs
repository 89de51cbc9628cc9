/*
 * Holds an integer X/Y position and a LeftTime counter as public fields, all set together by the
 * constructor.
 */
using AdvGame.FScene.Content;
using UnityEngine;

namespace AdvGame.Utils
{
    public class ClickEffect
    {
        public int X;
        public int Y;
        public int LeftTime;

        public ClickEffect(int x, int y, int leftTime)
        {
            this.X = x;
            this.Y = y;
            this.LeftTime = leftTime;
        }
    }
}
