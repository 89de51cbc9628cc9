/*
 * Plain data holder with an image, coordinate fields, a stage and a time.
 */
namespace AdvGame.View.Forms
{
    public class SkipReward
    {
        public FScene.Graphics.FImage img;
        public float ox, oy, tx1, ty1, tx2, ty2, th1, th2;
        public float x, y;
        public int stage;
        public float time;
    }
}
