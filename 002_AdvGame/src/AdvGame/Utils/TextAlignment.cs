/*
 * Three text alignments. Left is zero and the default value.
 */
namespace AdvGame.Utils
{
    public enum TextAlignment
    {
        Left,
        Right,
        Center
    }
}
