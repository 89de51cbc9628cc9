/*
 * Shows the player's strength as a progress bar built from six default UI images. Each update
 * recomputes the fill as Strength / MaxStrength (30 of 120 gives 0.25), and the bar is drawn at
 * this component's X and Y.
 */
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
namespace AdvGame.View.Components
{
    public class CFood : ComponentBase
    {
        private CProgressBar foodProgress;

        /// <summary>
        /// Hides the base Width, reading and writing the bar's width instead.
        /// </summary>
        public new int Width
        {
            get
            {
                return foodProgress.Width;
            }
            set
            {
                foodProgress.Width = value;
            }
        }
        public CFood(FrmBase parent) : base(parent)
        {
            foodProgress = new CProgressBar(parent, FContent.LoadImage(FContent.PATH_DEFAULT_UI + "进度条_01.png"),
                FContent.LoadImage(FContent.PATH_DEFAULT_UI + "进度条_02.png"), FContent.LoadImage(FContent.PATH_DEFAULT_UI + "进度条_03.png"),
                FContent.LoadImage(FContent.PATH_DEFAULT_UI + "进度条底_01.png"), FContent.LoadImage(FContent.PATH_DEFAULT_UI + "进度条底_02.png"),
                FContent.LoadImage(FContent.PATH_DEFAULT_UI + "进度条底_03.png"));
        }

        protected override void OnUpdate(int milliseconds)
        {
            foodProgress.Value = (float)(GameCenter.Controller.Model.Res.Strength) / (float)Adventure.Client.Entity.Template.Global.GlobalTemplate.Player.MaxStrength;
            foodProgress.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            foodProgress.Draw(g, this.X, this.Y);
        }
    }
}
