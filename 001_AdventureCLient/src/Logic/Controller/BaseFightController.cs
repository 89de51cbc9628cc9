/*
 * Abstract receiver for a single fight result, tagged by fight type.
 */
using Adventure.Client.Entity.Fight;

namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseFightController
    {
        internal abstract void OnFightResult(FightType type, FightResult result);
    }
}
