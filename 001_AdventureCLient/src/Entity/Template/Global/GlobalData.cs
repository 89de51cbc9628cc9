/*
 * GlobalData is a bare key/value pair, while GlobalPlayer exposes typed, read-only player
 * settings. Each GlobalPlayer property reads a private KeyValueItem through GetInt or GetIntArray.
 * Each KeyValueItem is built from a key string and a value of the matching type.
 */
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template.Global {
    /// <summary>
    /// 键值对模板
    /// </summary>
    public class GlobalData {
        public string Key { get; set; }

        public string Value { get; set; }

        public GlobalData() { }
    }

    public class GlobalPlayer {
        public int MaxStrength {
            get {
                return MaxStrengthtem.GetInt();
            }
        }
        public int CanEatMaxStrength {
            get {
                return CanEatMaxStrengthtem.GetInt();
            }
        }
        public int[] PlayerHero {
            get {
                return PlayerHeroItem.GetIntArray();
            }
        }

        /// <summary>
        /// 跳过战斗需要的VIP判断
        /// </summary>
        public int SkipFightLevel {
            get { return SkipFightVipLevel.GetInt(); }
        }

        /// <summary>
        /// Field initializers run when a GlobalPlayer is constructed, before any property can be
        /// read, so the getters always see these items.
        /// </summary>
        readonly KeyValueItem MaxStrengthtem = new KeyValueItem("角色.饱足度上限", 72000);
        readonly KeyValueItem CanEatMaxStrengthtem = new KeyValueItem("角色.可吃主食的最高饱足度", 18000);
        /// <summary>
        /// Built from an int array rather than a single number, matching the GetIntArray read in
        /// PlayerHero.
        /// </summary>
        readonly KeyValueItem PlayerHeroItem = new KeyValueItem("角色.主角英雄注册数组",
            new int[] { 1001, 1002, 1003, 1004, 1005, 1006 });
        readonly KeyValueItem SkipFightVipLevel = new KeyValueItem("战斗.跳过.VIP等级", 1);
    }
}
