/*
 * Extra item tag; None is 0 and so the default for unset fields.
 */
namespace Adventure.Client.Entity.Template
{
    public enum ItemTypeEx
    {
        //无
        None = 0,
        //镐钻一系列
        MiningToolkit = 1
    }
}
