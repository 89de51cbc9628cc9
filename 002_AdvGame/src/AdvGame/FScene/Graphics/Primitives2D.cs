/*
 * Fills rectangles by stretching one white texel to the rectangle's size and tinting it. The
 * texel's texture is built on first use and shared by every later call.
 */
using UnityEngine;

namespace AdvGame.FScene.Graphics
{
    /// <summary>
    /// Filled shapes drawn as a white texel stretched and tinted (color on top, color2 at the bottom).
    /// </summary>
    public static class Primitives2D
    {
        private static FTexture s_pixel;

        public static void FillRectangle(this FGraphics g, Rect rect, Color color, Color? color2 = null, int layerDepth = 0)
        {
            // The 1×1 opaque white texture is made once, on the first fill, and reused afterwards.
            if (s_pixel == null)
            {
                Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA32, false, false);
                texture.LoadRawTextureData(new byte[] { 255, 255, 255, 255 });
                texture.Apply();
                s_pixel = new FTexture(texture, false) { IsDone = true };
            }
            // The scale is the rectangle's width and height, so the single texel covers the whole
            // rect.
            g.Draw(s_pixel, null, rect.x, rect.y, color, null, 0, new Vector2(rect.width, rect.height), layerDepth, null, color2);
        }

        public static void FillRectangle(FGraphics g, float x, float y, float width, float height, Color color)
        {
            // Draws with no second colour and depth 0.
            FillRectangle(g, new Rect(x, y, width, height), color);
        }
    }
}
