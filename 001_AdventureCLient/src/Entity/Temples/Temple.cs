/*
 * Plain data for the temple: its heroes, counts and next refresh time; TempleHeros starts null.
 */
using System;

namespace Adventure.Client.Entity.Temples
{
    public class Temple
    {
        public int LessTime { get; set; }
        public TempleHero[] TempleHeros { get; set; }
        public DateTime NextRefreshTime { get; set; }
        public int ToDayTradeCount { get; set; }
        public int RefreshCount { get; set; }
    }
}
