using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    /// <summary>
    /// Maps a level id to an array of experience values read from one CSV cell.
    /// </summary>
    public class HeroLevelTemplate
    {
        [CSVColumn("ID")]
        public int Level { get; set; }

        [CSVColumn("经验")]
        public int[] Exps { get; set; }

    }

}
