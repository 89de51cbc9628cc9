/*
 * Holds one fighter's four attributes, current hit points and sprite list, all set once by the
 * constructor and writable afterward.
 */
using System.Collections.Generic;

namespace AdvGame.FScene
{
    /// <summary>
    /// 角色战斗的数据
    /// </summary>
    public class FFightData
    {
        /// <summary>
        /// 属性1，力量
        /// </summary>
        public int Attribute1 { get; set; }

        /// <summary>
        /// 属性2，敏捷
        /// </summary>
        public int Attribute2 { get; set; }

        /// <summary>
        /// 属性3，生命
        /// </summary>
        public int Attribute3 { get; set; }

        /// <summary>
        /// 属性4，速度
        /// </summary>
        public int Attribute4 { get; set; }

        /// <summary>
        /// 生命值
        /// </summary>
        public int Hp { get; set; }

        /// <summary>
        /// 精灵列表
        /// </summary>
        public List<FSprite> Sprites
        {
            get;
            set;
        }

        public FFightData(int attribute1, int attribute2, int attribute3, int attribute4, int defaultHp, List<FSprite> sprites)
        {
            Attribute1 = attribute1;
            Attribute2 = attribute2;
            Attribute3 = attribute3;
            Attribute4 = attribute4;

            // Hp starts at defaultHp with no range check, so any int is accepted, including zero
            // or negative values.
            Hp = defaultHp;

            // The list reference is stored as given, so later changes to the caller's list show up
            // here.
            Sprites = sprites;
        }
    }
}
