using Adventure.Client.Entity.Mining;

namespace Adventure.Client.Logic.Controller
{
    /// <summary>
    /// Handlers for mining replies.
    /// </summary>
    public abstract class BaseMiningMapController
    {
        /// <summary>
        /// 同步地图
        /// </summary>
        /// <param name="nodeBlocks"></param>
        internal abstract void OnSyncMiningMapResult(NodeList[] nodeBlocks, MiningMapBase mapBase);

        /// <summary>
        /// 更新地图基本数据
        /// </summary>
        internal abstract void OnUpdateMiningMapBaseData(MiningMapBase mapBase);

        /// <summary>
        /// 重置地图的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnResetMiningMapResult(ResetMiningMapResult result);

        /// <summary>
        /// 探测结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="figthStrength"></param>
        internal abstract void OnPreDigTestResult(DigResult result, byte x, byte y, int figthStrength, int costFood, int coolingTime);

        /// <summary>
        /// 挖矿结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="nodeBlocks"></param>
        /// <param name="diggingNode"></param>
        internal abstract void OnDigResult(DigResult result, MapTileNode[] nodeBlocks, DiggingBlockNode diggingNode, int maxDigDepth);

        /// <summary>
        /// 更新地图节点
        /// </summary>
        internal abstract void OnUpdateNodeBlockStatus(BlockNode node, byte tileId);

        /// <summary>
        /// 收集矿结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnPickOreResult(int resId, int resCount, PickOreResult result);

        /// <summary>
        /// 使用爆破弹的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnUseDetonatorResult(UseDetonatorResult result, int needDetonatorNum);

        /// <summary>
        /// The rock variant carries no detonator count.
        /// </summary>
        internal abstract void OnUseDetonatorForRockResult(UseDetonatorResult result);

        /// <summary>
        /// 使用采矿镐的结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="miningPickNum"></param>
        internal abstract void OnUseMiningToolkitResult(UseMiningToolkitResult result, int miningPickNum);

        /// <summary>
        /// 刷新BOSS
        /// </summary>
        /// <param name="boss"></param>
        internal abstract void OnRefreshBoss(BossNode boss);

        /// <summary>
        /// 购买采矿道具的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnBuyDigToolsResult(BuyDigToolsResult result);

        /// <summary>
        /// 打怪的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnFightMonsterResult(FightMonsterResult result, int leftTime);

        /// <summary>
        /// 购买镐子上限的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnBuyMiningPickTopResult(BuyMiningPickTopResult result, int levelMiningPickTop, int buyMiningPickTop);

        /// <summary>
        /// 购买挖矿队列的结果
        /// </summary>
        internal abstract void OnBuyDigQueueResult(BuyDigQueueResult result, int[] digQueueIds);

        /// <summary>
        /// 添加挖矿代理的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnAddDiggingProxyResult(AddDiggingProxyResult result, int projectId, long startTime);

        /// <summary>
        /// 获取挖矿代理资源的结果
        /// </summary>
        internal abstract void OnGetDiggingProxyResult(GetDiggingProxyResult result, int projectId);

        /// <summary>
        /// 更新雕像数据
        /// </summary>
        internal abstract void OnUpdateStatueLevelAndCount(int level, int count);

        /// <summary>
        /// Returns the cooling time.
        /// </summary>
        internal abstract void OnRequestCoolingTimeResult(int time);

        /// <summary>
        /// num applies to every id in resIds.
        /// </summary>
        internal abstract void OnSyncMiningMapDigAgentResourceResult(int[] resIds, int num);
    }
}
