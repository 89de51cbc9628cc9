/*
 * Plain data for a temple hero: its quality, hero template id, cost and whether it has been
 * traded.
 */
using Adventure.Client.Entity.Common;

namespace Adventure.Client.Entity.Temples
{
    public class TempleHero
    {
        public QualityType Quality { get; set; }
        public int HeroTemplateId { get; set; }
        public int Cost { get; set; }
        public bool IsTrade { get; set; }
    }
}
