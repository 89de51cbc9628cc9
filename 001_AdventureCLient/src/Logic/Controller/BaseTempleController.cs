/*
 * Abstract callbacks for temple heroes: a sync that carries the heroes with their remaining
 * seconds and trade and refresh counts, plus the results of trading, unlocking and refreshing.
 */
using Adventure.Client.Entity.Temples;
namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseTempleController
    {
        internal abstract void OnSyncTempleHerosResult(Adventure.Client.Entity.Temples.TempleHero[] heros, int leftSecond, int tradeCount, int refreshCount);
        internal abstract void OnTradeTempleHeroResult(TradeTempleHeroResult result, int heroTemplateId);
        internal abstract void OnUnlockTempleResult(UnlockTempleResult result);
        internal abstract void OnRefreshTempleResult(RefreshTempleResult result, bool splashGold);
    }
}
