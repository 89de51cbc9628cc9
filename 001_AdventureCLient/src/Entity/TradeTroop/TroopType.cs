/*
 * Troop tiers numbered 1 to 4, so the default 0 matches none.
 */
namespace Adventure.Client.Entity.TradeTroop
{
    public enum TroopType
    {
        General = 1,
        Advanced = 2,
        Royal = 3,
        FS = 4
    }
}
