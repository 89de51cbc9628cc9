
namespace Adventure.Client.Entity.Mining
{
    /// <summary>
    /// MapData bounds are not fixed here, so check GetLength(0) and GetLength(1) before indexing.
    /// DiggingNode, Boss, DigQueueIds and DiggingProxys in the base class have no initializer and
    /// are null until set.
    /// </summary>
    public class MiningMap: MiningMapBase
    {
        /// <summary>
        /// 地图信息
        /// </summary>
        public BlockNodeEx[,] MapData { get; set; }
    }

    /// <summary>
    /// 地图
    /// </summary>
    public class MiningMapBase
    {
        /// <summary>
        /// 地图ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 玩家所在位置
        /// </summary>
        public DiggingBlockNode DiggingNode { get; set; }

        /// <summary>
        /// 扩大视野个数
        /// </summary>
        public int ExpandSight { get; set; }

        /// <summary>
        /// 镐子等级
        /// </summary>
        public int MiningPickLevel { get; set; }

        /// <summary>
        /// 最多可以调整镐子的数量
        /// </summary>
        public int LevelMiningPickNumTop { get; set; }

        /// <summary>
        /// 最多可以购买镐子的数量
        /// </summary>
        public int BuyMiningPickNumTop { get; set; }

        /// <summary>
        /// 剩余镐子数量
        /// </summary>
        public int MiningPickNum { get; set; }

        /// <summary>
        /// 镐子最大深度
        /// </summary>
        public int MaxMiningDepth { get; set; }

        /// <summary>
        /// 上一次重置的时间
        /// </summary>
        public long LastResetTime { get; set; }

        /// <summary>
        /// 上一次更新的时间
        /// </summary>
        public long LastRefreshTime { get; set; }

        /// <summary>
        /// 奖杯等级
        /// </summary>
        public int StatueLevel { get; set; }

        /// <summary>
        /// 奖杯数量
        /// </summary>
        public int StatueCount { get; set; }

        /// <summary>
        /// 挖掘队列
        /// </summary>
        public int[] DigQueueIds { get; set; }

        /// <summary>
        /// 会遇到的BOSS信息
        /// </summary>
        public BossNode Boss { get; set; }

        /// <summary>
        /// 代挖项目
        /// </summary>
        public DiggingProxy[] DiggingProxys { get; set; }
    }

    /// <summary>
    /// 矿坑Boss
    /// </summary>
    public class BossNode
    {
        /// <summary>
        /// BOSSId
        /// </summary>
        public int BossId { get; set; }

        /// <summary>
        /// 位置Id
        /// </summary>
        public int TileId { get; set; }

        /// <summary>
        /// X轴
        /// </summary>
        public byte X { get; set; }

        /// <summary>
        /// Y轴
        /// </summary>
        public byte Y { get; set; }

        /// <summary>
        /// 是否已经击杀过
        /// </summary>
        public BossStatus Status { get; set; }

        /// <summary>
        /// 出现的时间
        /// </summary>
        public long OccurTime { get; set; }
    }

    /// <summary>
    /// 地图块信息
    /// </summary>
    public class MapTileNode
    {
        /// <summary>
        /// 地图块Id
        /// </summary>
        public byte NodeId { get; set; }

        /// <summary>
        /// 坐标系
        /// </summary>
        public byte X { get; set; }

        /// <summary>
        /// 坐标系
        /// </summary>
        public byte Y { get; set; }

        /// <summary>
        /// Like X and Y, this is held in a byte, so values run from 0 to 255.
        /// </summary>
        public byte LayerId { get; set; }

        /// <summary>
        /// 是否有资源
        /// </summary>
        public bool IsRes { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// 是否在新加载的中出现
        /// </summary>
        public bool IsAdd { get; set; }
    }

    /// <summary>
    /// NodeId here is an int while MapTileNode.NodeId is a byte, so values above 255 cannot move
    /// between the two unchanged.
    /// </summary>
    public class NodeList
    {
        /// <summary>
        /// 地图块Id
        /// </summary>
        public int NodeId { get; set; }
        /// <summary>
        /// 坐标系
        /// </summary>
        public BlockNode[] Nodes { get; set; }

        public override string ToString()
        {
            // Debug text in the form NodeId(count): NodeId 7 with 3 nodes gives "7(3)". Nodes must
            // be set before this runs.
            return string.Format("{0}({1})", NodeId, Nodes.Length);
        }
    }

    /// <summary>
    /// 地图块块信息
    /// </summary>
    public class BlockNode
    {
        /// <summary>
        /// 坐标系
        /// </summary>
        public byte X { get; set; }

        /// <summary>
        /// 坐标系
        /// </summary>
        public byte Y { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool IsVisible { get; set; }
    }


    /// <summary>
    /// 地图格子信息
    /// </summary>
    public class BlockNodeEx
    {
        /// <summary>
        /// 未镐子周围一圈格子的Tileid
        /// </summary>
        public byte TileId { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool IsVisible { get; set; }
    }

    /// <summary>
    /// 当前的位置信息
    /// </summary>
    public class DiggingBlockNode
    {
        /// <summary>
        /// X and Y are bytes, so positions run from 0 to 255 on each axis.
        /// </summary>
        public int NodeId { get; set; }
        public byte X { get; set; }
        public byte Y { get; set; }
        public long StartTime { get; set; }
    }

    /// <summary>
    /// Holds only the project and its start, so any finish time has to be derived from these.
    /// </summary>
    public class DiggingProxy
    {
        /// <summary>
        /// 项目ID
        /// </summary>
        public int ProjectId { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public long StartTime { get; set; }
    }
}
