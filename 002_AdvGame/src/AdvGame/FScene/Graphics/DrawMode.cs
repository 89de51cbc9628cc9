/*
 * Names three drawing modes, Normal, Grey and Soild, with Normal as the default.
 */
namespace AdvGame.FScene.Graphics
{
    public enum DrawMode
    {
        Normal,
        Grey,
        Soild
    }
}
