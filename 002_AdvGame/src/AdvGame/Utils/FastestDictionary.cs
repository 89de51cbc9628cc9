/*
 * Declares an internal class whose only member is an empty parameterless constructor.
 */
namespace AdvGame.Utils
{
    internal class FastestDictionary
    {
        public FastestDictionary()
        {

        }
    }
}
