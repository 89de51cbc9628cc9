/*
 * Base window data: the type, DPI bounds, logical size and owning Game can be read anywhere but
 * assigned only inside GameWindow, while any caller may replace Graphics.
 */
using Adventure.Client.Logic.Controller;
using AdvGame.FScene.Graphics;

namespace AdvGame
{
    /// <summary>
    /// 所有GameWindow逻辑窗口的父类，维护层级关系
    /// </summary>
    public class GameWindow
    {
        public GameWindowType WindowType { get; private set; }

        public float MaxDpi { get; private set; }

        public float MinDpi { get; private set; }

        public int LogicWidth { get; private set; }

        public int LogicHeight { get; private set; }



        public Game Game { get; private set; }


        public FGraphics Graphics { get; set; }

    }
}
