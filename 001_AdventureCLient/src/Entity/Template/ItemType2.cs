/*
 * Item categories numbered from 1, so the default value 0 matches no named member.
 */
namespace Adventure.Client.Entity.Template
{
    public enum ItemType2
    {
        //消耗品
        Consumption = 1,
        //碎片
        Fragment = 2,
        //建筑碎片
        Debris = 3,
    }
}
