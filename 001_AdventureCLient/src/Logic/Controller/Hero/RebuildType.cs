/*
 * Rebuild modes with implicit values from HP = 0 to WorkFist = 6; inserting a member shifts every
 * later value.
 */
namespace Adventure.Client.Logic.Controller.Hero
{
    public enum RebuildType
    {
        HP,
        HPDesc,
        Level,
        LevelDesc,
        Quality,
        QualityDesc,
        WorkFist,
    }
}
