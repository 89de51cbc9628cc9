/*
 * Hosts an FDefaultScene sized Game.LOGIC_WIDTH - 120 by 800 and forwards updates, drawing and
 * HeroSkip to it. Updates always reach the scene, but drawing waits until a template has been set.
 */
using Adventure.Client.Entity.Template;
using AdvGame.FScene;
using AdvGame.FScene.Graphics;

namespace AdvGame.View.Components
{
    public class CAdvScene : ComponentBase
    {
        public FDefaultScene Scene { get; private set; }
        private ILevelTemplate m_current;

        public CAdvScene(FrmBase frm)
            : base(frm)
        {
            Scene = new FDefaultScene(this, Game.LOGIC_WIDTH - 120, 800);
        }

        public void SetData(ILevelTemplate template, FImage curRiftDeepForeground = null)
        {
            // Only a different template instance is forwarded; passing the same one again leaves
            // the scene as it is, even if the foreground argument changed.
            if (m_current != template)
            {
                Scene.SetData(template, curRiftDeepForeground);
                m_current = template;
            }
        }

        public void HeroSkip()
        {
            Scene.HeroSkip();
        }

        protected override void OnUpdate(int milliseconds)
        {
            Scene.Update(milliseconds);
        }

        protected override void OnDraw(FScene.Graphics.FGraphics g)
        {
            if (m_current != null)
            {
                Scene.Draw(g);
            }
        }
    }
}
