/*
 * Loads four fixed textures once, when the class is first initialized, and keeps them in public
 * static fields that the rest of the game reads directly.
 */
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;

namespace AdvGame.FScene
{
    /// <summary>
    /// 所有固定贴图资源
    /// </summary>
    public static class FAllTextures
    {
        public static FTexture Lighting = FContent.LoadTexture("AttackLighting.png");
        public static FTexture Battlefield2 = FContent.LoadTexture("battlefield2.png");
        public static FTexture Shadow = FContent.LoadTexture("Shadow.png");
        public static FTexture Ballon = FContent.LoadTexture("Balloon.png");
    }
}
