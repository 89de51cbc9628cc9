/*
 * Collects mining map settings: tile size, sight, pick levels and durability modifiers, detonator
 * and toolkit effects, the map reset interval, and statue and boss effect data. Every property
 * calls its KeyValueItem on read. Text settings go through GetString and numbers through GetInt.
 * No property converts units or checks ranges, so each value reaches callers exactly as its key
 * holds it.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalMiningMap
    {
        /// <summary> 挖矿地图个格子宽度（像素点） </summary>
        public int MiningMapWidth { get { return MiningMapWidthItem.GetInt(); } }

        /// <summary> 挖矿地图个格子高度（像素点） </summary>
        public int MiningMapHeight { get { return MiningMapHeightItem.GetInt(); } }

        /// <summary>
        /// 默认视野
        /// </summary>
        public int DefaultSight { get { return DefaultSightItem.GetInt(); } }

        /// <summary>
        /// 矿镐最大等级
        /// </summary>
        public int MiningPickLevelTop { get { return MiningPickLevelTopItem.GetInt(); } }

        /// <summary>
        /// 开始挖矿的矿镐等级
        /// </summary>
        public int InitMiningPickLevel { get { return InitMiningPickLevelItem.GetInt(); } }

        /// <summary>
        /// 矿镐挖掘次数恢复速度
        /// 例如值为3，那么每3分钟获得1次挖矿
        /// </summary>
        public int MiningPickRecoverSpeed { get { return MiningPickRecoverSpeedItem.GetInt(); } }

        /// <summary>
        /// 巨魔雕像对矿镐耐久度的影响值
        /// </summary>
        public int StatueMiningPickNum { get { return StatueMiningPickNumItem.GetInt(); } }

        /// <summary>
        /// Vip对矿镐耐久度的影响值
        /// </summary>
        public int VipMiningPickNum { get { return VipMiningPickNumItem.GetInt(); } }

        /// <summary>
        /// 1颗雷管可缩短的时间
        /// </summary>
        public int DetonatorEqueTime { get { return DetonatorEqueTimeItem.GetInt(); } }

        /// <summary>
        /// 1个挖矿工具包可增加的挖矿次数
        /// </summary>
        public int MiningToolkitAddNum { get { return MiningToolkitAddNumItem.GetInt(); } }

        /// <summary>
        /// 刷新矿区时间间隔
        /// </summary>
        public int MiningMapResetDelayTime { get { return MiningMapResetDelayTimeItem.GetInt(); } }

        /// <summary>
        /// 巨魔雕像描述
        /// </summary>
        public string StatueDescribe { get { return StatueDescribeItem.GetString(); } }

        /// <summary>
        /// 模型ID
        /// </summary>
        public int StatueModelId { get { return StatueModelIdItem.GetInt(); } }

        /// <summary>
        /// boss特效文件路径
        /// </summary>
        public string BossSplashUrl { get { return BossSplashUrlItem.GetString(); } }

        /// <summary>
        /// boss特效帧数
        /// </summary>
        public int BossSplashFrames { get { return BossSplashFramesItem.GetInt(); } }

        /// <summary>
        /// boss特效x偏移
        /// </summary>
        public int BossSplashOffsetX { get { return BossSplashOffsetXItem.GetInt(); } }

        /// <summary>
        /// boss特效y偏移
        /// </summary>
        public int BossSplashOffsetY { get { return BossSplashOffsetYItem.GetInt(); } }

        /// <summary>
        /// Width and height come from two separate keys, both 256 in code, so tiles need not stay
        /// square if one is changed.
        /// </summary>
        private readonly KeyValueItem MiningMapWidthItem = new KeyValueItem("挖矿.地图格子宽度", 256);

        private readonly KeyValueItem MiningMapHeightItem = new KeyValueItem("挖矿.地图格子高度", 256);

        /// <summary>
        /// Built with 2 in code.
        /// </summary>
        private readonly KeyValueItem DefaultSightItem = new KeyValueItem("挖矿.默认视野", 2);

        /// <summary>
        /// In code the starting pick level 1 sits below the top level 16. Nothing in this class
        /// ties the two keys together.
        /// </summary>
        private readonly KeyValueItem MiningPickLevelTopItem = new KeyValueItem("挖矿.矿镐最大等级", 16);

        private readonly KeyValueItem InitMiningPickLevelItem = new KeyValueItem("挖矿.起始矿镐等级", 1);

        /// <summary>
        /// Read with GetInt and built with 3 in code.
        /// </summary>
        private readonly KeyValueItem MiningPickRecoverSpeedItem = new KeyValueItem("挖矿.矿镐挖掘次数恢复速度", 3);

        /// <summary>
        /// The statue and VIP durability values are both built with 1 but use separate keys.
        /// </summary>
        private readonly KeyValueItem StatueMiningPickNumItem = new KeyValueItem("挖矿.巨魔雕像对矿镐耐久度的影响值", 1);

        private readonly KeyValueItem VipMiningPickNumItem = new KeyValueItem("挖矿.Vip对矿镐耐久度的影响值", 1);

        /// <summary>
        /// Built with 10 in code and returned as the raw int.
        /// </summary>
        private readonly KeyValueItem DetonatorEqueTimeItem = new KeyValueItem("挖矿.1颗雷管可缩短的时间", 10);

        /// <summary>
        /// Built with 1 in code.
        /// </summary>
        private readonly KeyValueItem MiningToolkitAddNumItem = new KeyValueItem("挖矿.1个挖矿工具包可增加的挖矿次数", 1);

        /// <summary>
        /// Returned as the raw integer 172800 from code. This class does not convert it.
        /// </summary>
        private readonly KeyValueItem MiningMapResetDelayTimeItem = new KeyValueItem("挖矿.刷新矿区时间间隔", 172800);

        private readonly KeyValueItem StatueDescribeItem = new KeyValueItem("挖矿.巨魔雕像描述", "");

        /// <summary>
        /// Read with GetInt and built with 1001 in code.
        /// </summary>
        private readonly KeyValueItem StatueModelIdItem = new KeyValueItem("挖矿.巨魔雕像模型id", 1001);

        private readonly KeyValueItem BossSplashUrlItem = new KeyValueItem("挖矿.boss特效文件路径", "");

        /// <summary>
        /// The boss effect is described by four keys: file path, frame count, and x and y offsets.
        /// They are read separately, so changing the frame count leaves the offsets as they are.
        /// </summary>
        private readonly KeyValueItem BossSplashFramesItem = new KeyValueItem("挖矿.boss特效帧数", 16);

        private readonly KeyValueItem BossSplashOffsetXItem = new KeyValueItem("挖矿.boss特效偏移x", 0);

        /// <summary>
        /// Both offsets are built with 0 in code.
        /// </summary>
        private readonly KeyValueItem BossSplashOffsetYItem = new KeyValueItem("挖矿.boss特效偏移y", 0);
    }
}
