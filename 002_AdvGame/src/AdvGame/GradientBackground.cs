using UnityEngine;

namespace AdvGame
{
    /// <summary>
    /// Sits on the game's camera once the game is entered: before each frame it clears the screen
    /// to the background colour, so the area beside the forms is not left with old pixels.
    /// </summary>
    public class GradientBackground : MonoBehaviour
    {
        public Color backgroundColor = Color.black;

        void OnPreRender()
        {
            GL.Clear(true, true, backgroundColor);
        }
    }
}
