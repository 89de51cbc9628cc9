/*
 * Holds one fight setting, the normal spell icon id, which its KeyValueItem supplies each time the
 * property is read.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalFight
    {
        /// <summary> 普通技能图标id </summary>
        public int NormalSpellIconId { get { return normalSpellIconIdItem.GetInt(); } }

        private readonly KeyValueItem normalSpellIconIdItem = new KeyValueItem("战斗.普通技能图标id", 9125);
    }
}
