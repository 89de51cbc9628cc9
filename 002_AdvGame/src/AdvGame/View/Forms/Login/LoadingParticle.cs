/*
 * Base for login-screen particle effects; each subclass draws itself.
 */
using AdvGame.FScene;
using AdvGame.FScene.Graphics;

namespace AdvGame.View.Forms.Login
{
    abstract class LoadingParticle
    {
        public  abstract void Draw(FGraphics g);
    }
}
