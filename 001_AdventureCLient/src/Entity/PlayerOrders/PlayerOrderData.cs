/*
 * Plain data describing another player: identity, level, HP and other stats, weapon, icon, hero
 * layout, friendship and source platform. Values are only stored here; none is derived.
 */
using Adventure.Client.Entity.Common;

namespace Adventure.Client.Entity.PlayerOrders
{
    public class PlayerOrderData
    {
        public int PlayerId { get; set; }
        public string AlasName { get; set; }
        public int Level { get; set; }
        public int Hp { get; set; }
        public int XianGong { get; set; }

        public int ShanBi { get; set; }
        public int FangYu { get; set; }
        public int WangZhe { get; set; }
        public int ArtfcatWeaponId { get; set; }
        public string ArtfcatWeaponName { get; set; }
        public int PlayerIconId { get; set; }


        public string OutFightHerosInfo { get; set; }


        /// <summary>
        /// One HeroSomeIds entry per hero, giving its id, model id and row; null until assigned.
        /// </summary>
        public HeroSomeIds[] HeroIds { get; set; }

        public bool IsFriend { get; set; }

        public PlatformTypes From { get; set; }

        public int Intimacy { get; set; }

    }

    public class HeroSomeIds
    {
        public int HeroId { get; set; }
        public int HeroModelId { get; set; }
        public int HeroRow { get; set; }
    }
}
