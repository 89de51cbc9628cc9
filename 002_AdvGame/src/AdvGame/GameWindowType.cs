/*
 * Two window layout values, 横向 and 纵向. 横向 is zero and the default.
 */
namespace AdvGame
{
    public enum GameWindowType
    {
        横向,
        纵向
    }
}
