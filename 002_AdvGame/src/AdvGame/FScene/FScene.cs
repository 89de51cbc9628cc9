using AdvGame.FScene.Graphics;
using AdvGame.View;

namespace AdvGame.FScene
{
    /// <summary>
    /// A drawing area owned by a component: its size, and an update and draw each frame.
    /// </summary>
    public class FScene
    {
        public ComponentBase Parent { get; private set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public FScene(ComponentBase parent, float width, float height)
        {
            Parent = parent;
            Width = width;
            Height = height;
        }

        public virtual void Update(int milliseconds)
        {
        }

        public virtual void Draw(FGraphics g)
        {
        }
    }
}
