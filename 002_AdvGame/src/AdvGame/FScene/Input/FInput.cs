using AdvGame.FScene.Graphics;
using UnityEngine;

namespace AdvGame.FScene.Input
{
    /// <summary>
    /// The pointer of one frame, in logic coordinates (origin top-left).
    /// </summary>
    public class FMouseState
    {
        public int X;
        public int Y;
        public bool IsPressed;
        /// <summary>
        /// Where the current (or last) press went down.
        /// </summary>
        public int DownX;
        public int DownY;
        public int TouchCount;
        /// <summary>
        /// Change of the distance between two fingers since the last frame, in logic widths.
        /// </summary>
        public float Scale;
        public float TouchDistance;
    }

    /// <summary>
    /// The input read in one frame.
    /// </summary>
    public class FInputState
    {
        public FMouseState MouseState = new FMouseState();
    }

    /// <summary>
    /// Reads Unity's input once per frame and turns it into Down (the press frame), Pressed (held),
    /// Clicked (the release frame), Released (the frame after) and Normal (nothing held).
    /// </summary>
    public static class FInput
    {
        public static FInputState NewState { get; private set; }
        public static FInputState OldState { get; private set; }

        public static FMouseType MouseType { get; private set; }

        /// <summary>
        /// The object that took this frame's input; cleared at every Update.
        /// </summary>
        public static object handleObject;

        public static int MouseX { get { return NewState.MouseState.X; } }
        public static int MouseY { get { return NewState.MouseState.Y; } }
        public static int MoveX { get { return NewState.MouseState.X - OldState.MouseState.X; } }
        public static int MoveY { get { return NewState.MouseState.Y - OldState.MouseState.Y; } }

        static FInput()
        {
            NewState = new FInputState();
            OldState = new FInputState();
            MouseType = FMouseType.Normal;
        }

        public static void Update()
        {
            handleObject = null;
            OldState = NewState;
            FMouseState old = OldState.MouseState;
            FMouseState m = new FMouseState();
            NewState = new FInputState() { MouseState = m };

            Vector3 mouse = UnityEngine.Input.mousePosition;
            Vector2 p = ToLogic(new Vector2(mouse.x, mouse.y));
            m.X = (int)p.x;
            m.Y = (int)p.y;
            m.IsPressed = UnityEngine.Input.GetMouseButton(0);
            m.TouchCount = UnityEngine.Input.touchCount;
            if (m.TouchCount > 1)
            {
                m.TouchDistance = Vector2.Distance(ToLogic(UnityEngine.Input.GetTouch(0).position), ToLogic(UnityEngine.Input.GetTouch(1).position));
                if (old.TouchCount > 1)
                {
                    m.Scale = (m.TouchDistance - old.TouchDistance) / Game.LOGIC_WIDTH;
                }
            }

            if (m.IsPressed)
            {
                if (!old.IsPressed)
                {
                    m.DownX = m.X;
                    m.DownY = m.Y;
                    MouseType = FMouseType.Down;
                }
                else
                {
                    m.DownX = old.DownX;
                    m.DownY = old.DownY;
                    MouseType = FMouseType.Pressed;
                }
            }
            else
            {
                m.DownX = old.DownX;
                m.DownY = old.DownY;
                if (old.IsPressed)
                {
                    MouseType = FMouseType.Clicked;
                }
                else
                {
                    MouseType = MouseType == FMouseType.Clicked ? FMouseType.Released : FMouseType.Normal;
                }
            }
        }

        /// <summary>
        /// Screen pixels (origin bottom-left) to logic coordinates: the inverse of FGraphics.Clip.
        /// </summary>
        private static Vector2 ToLogic(Vector2 screen)
        {
            float startX = (1 - FGraphics.DPI_FIXED) * Screen.width / 2;
            return new Vector2(
                (screen.x - startX) / (Screen.width * FGraphics.DPI_FIXED) * Game.LOGIC_WIDTH,
                (Screen.height - screen.y) / Screen.height * Game.LOGIC_HEIGHT);
        }
    }
}
