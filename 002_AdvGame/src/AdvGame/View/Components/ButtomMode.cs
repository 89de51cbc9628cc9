/*
 * Internal button modes. None is zero, so a fresh value is None.
 */
namespace AdvGame.View.Components
{
    internal enum ButtomMode
    {
		None,
        Press,
        Up,
        Recovery,
        Recovery2,
    }
}
