/*
 * Plain item entry with template id, count and rate, bound to no CSV columns.
 */
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    public class GameBox
    {
        public int ItemTemplateId { get; set; } //物品ID

        public int Num { get; set; }//物品数量

        public int Rate { get; set; }//概率
    }

}
