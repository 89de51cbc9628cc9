using DogSE.Library.Serialize;
using Adventure.Client.Entity.Common;

namespace Adventure.Client.Entity.Template
{
    /// <summary>
    /// Places each hero on a grid, mapping the order in which it enters battle to a row and a
    /// column.
    /// </summary>
    public class HerosViewTemplate
    {
        [CSVColumn("出战顺序")]
        public int OutFightIndex { get; set; }

        [CSVColumn("所在行")]
        public int Row { get; set; }

        [CSVColumn("所在列")]
        public int Col { get; set; }
    }
}
