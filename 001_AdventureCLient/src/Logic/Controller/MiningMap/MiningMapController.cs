/*
 * Keeps the client's copy of the mining map in step with the server and lets UI code send mining
 * requests and hear their results. The nested ControllerPacketHandler binds a reader to each
 * incoming packet id, decodes the payload field by field and passes typed values to the matching
 * On... override here. Those overrides write into the shared EntityModel.MiningMap and then raise
 * a public event. Replies that change the map go through AddOrRunUpdateDataFunction, so while
 * IsPauseUpdate is true they wait in UpdateDataQueue instead of touching the model. A private
 * bossNodes list tracks boss and statue cells and is pruned whenever GetBossBlockNode is read, and
 * the public request methods near the end write a packet id and its arguments to the current
 * NetState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DogSE.Client.Core;
using DogSE.Client.Core.Task;
using DogSE.Client.Core.Net;
using DogSE.Library.Time;
using Adventure.Client.Entity.Mining;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity;

namespace Adventure.Client.Logic.Controller.MiningMap
{
    /// <summary>
    /// 挖矿系统控制器逻辑层
    /// </summary>
    public class MiningMapController : BaseMiningMapController
    {

        /// <summary>
        /// Source of the shared EntityModel. Only the two-argument constructor assigns it, and
        /// every Model access reads through it, so an instance built with just a NetController has
        /// no model to update.
        /// </summary>
        private readonly GameController gameController;

        /// <summary>
        /// Kept so each request can fetch the connection's NetState at send time; the constructor
        /// also uses it to bind the packet handler to that connection's handler table.
        /// </summary>
        private NetController netController;

        /// <summary>
        /// Chains to the NetController constructor first, so the packet handlers are registered
        /// before gameController is assigned. Both steps finish before the constructor returns.
        /// </summary>
        public MiningMapController(GameController gameController, NetController net)
            : this(net)
        {
            this.gameController = gameController;
        }

        public MiningMapController(NetController net)
        {
            netController = net;
            // The handler object is not stored in a field. The delegates it registers point at its
            // own instance methods, so it stays reachable for as long as the handler table holds
            // those delegates.
            new ControllerPacketHandler(net, this);
        }

        /// <summary>
        /// Read on every send rather than cached, so requests always go out on whatever connection
        /// state the NetController holds at that moment.
        /// </summary>
        private NetState NetState
        {
            get { return netController.NetState; }
        }

        /// <summary>
        /// 获取公用数据
        /// </summary>
        private EntityModel Model { get { return gameController.Model; } }

        /// <summary>
        /// 获取总体力
        /// </summary>
        public int GetMaxPickNum()
        {
            // The total cap is the level-based cap plus the bought cap plus the VIP bonus. For
            // example, a level cap of 30, a bought cap of 10 and a VIP bonus of 5 give 45. With no
            // VIP level template the bonus stays 0 and the same player gets 40.
            int addNum = 0;
            if (Model.Player.VipLevelTemplate != null)
                addNum = Model.Player.VipLevelTemplate.AddMiningDigCount;
            return Model.MiningMap.LevelMiningPickNumTop + Model.MiningMap.BuyMiningPickNumTop + addNum;
        }

        /// <summary>
        /// 同步挖矿地图结果
        /// </summary>
        /// <param name="nodeBlocks"></param>
        /// <param name="mapBase"></param>
        internal override void OnSyncMiningMapResult(Client.Entity.Mining.NodeList[] nodeBlocks, MiningMapBase mapBase)
        {
            // A full sync copies every base value decoded by MiningMapBaseReadProxy except Id. It
            // writes them into the model at once, outside AddOrRunUpdateDataFunction, so it
            // applies even while IsPauseUpdate is true. The arrays and node objects are assigned
            // by reference, so the model holds the very instances decoded from this packet.
            Model.MiningMap.MiningPickNum = mapBase.MiningPickNum;
            Model.MiningMap.BuyMiningPickNumTop = mapBase.BuyMiningPickNumTop;
            Model.MiningMap.DiggingNode = mapBase.DiggingNode;
            Model.MiningMap.ExpandSight = mapBase.ExpandSight;
            Model.MiningMap.LevelMiningPickNumTop = mapBase.LevelMiningPickNumTop;
            Model.MiningMap.MiningPickLevel = mapBase.MiningPickLevel;
            Model.MiningMap.MaxMiningDepth = mapBase.MaxMiningDepth;
            Model.MiningMap.StatueLevel = mapBase.StatueLevel;
            Model.MiningMap.StatueCount = mapBase.StatueCount;
            Model.MiningMap.LastRefreshTime = mapBase.LastRefreshTime;
            Model.MiningMap.LastResetTime = mapBase.LastResetTime;
            Model.MiningMap.DigQueueIds = mapBase.DigQueueIds;
            Model.MiningMap.Boss = mapBase.Boss;
            Model.MiningMap.DiggingProxys = mapBase.DiggingProxys;

            // The grid is allocated once, sized from the global template's width and height and
            // indexed as [x, y]. Every later sync reuses the same array.
            if (Model.MiningMap.MapData == null)
            {
                Model.MiningMap.MapData = new BlockNodeEx[GlobalTemplate.MiningMap.MiningMapWidth, GlobalTemplate.MiningMap.MiningMapHeight];
            }
            else
            {
                // On a repeat sync every existing cell is first hidden. Cells the packet lists are
                // then overwritten below, while unlisted cells keep their old TileId and stay
                // invisible. For example, a cell at (3, 4) that is missing from the new packet
                // ends up with IsVisible false but keeps its previous tile.
                for (int x = 0; x < GlobalTemplate.MiningMap.MiningMapWidth; x++)
                {
                    for (int y = 0; y < GlobalTemplate.MiningMap.MiningMapHeight; y++)
                    {
                        if (Model.MiningMap.MapData[x, y] != null)
                        {
                            Model.MiningMap.MapData[x, y].IsVisible = false;
                        }
                    }
                }
            }

            // Each NodeList groups all the cells that share one tile id. The tile is therefore
            // applied per list, and the template lookup below runs once per list rather than once
            // per cell.
            if (nodeBlocks != null)
            {
                foreach (Client.Entity.Mining.NodeList nodeList in nodeBlocks)
                {
                    if (nodeList != null)
                    {
                        foreach (Client.Entity.Mining.BlockNode block in nodeList.Nodes)
                        {
                            // Packet coordinates index the grid directly, so each X must be below
                            // MiningMapWidth and each Y below MiningMapHeight, or the access
                            // throws IndexOutOfRangeException. Cells are created only when first
                            // received, so a null cell means no data has arrived for it yet.
                            if (Model.MiningMap.MapData[block.X, block.Y] == null)
                            {
                                Model.MiningMap.MapData[block.X, block.Y] = new BlockNodeEx();
                            }
                            // NodeId is an int narrowed to byte here, so only its low 8 bits are
                            // kept. A value of 300, for instance, would be stored as 44.
                            Model.MiningMap.MapData[block.X, block.Y].TileId = (byte)nodeList.NodeId;
                            Model.MiningMap.MapData[block.X, block.Y].IsVisible = block.IsVisible;
                        }
                        //刷新好Boss 和 宝石 位置的数据
                        TileTemplate tmplInfo = Templates.GetTileTemplate(nodeList.NodeId);
                        // A list whose tile id has no template is skipped for boss tracking, but
                        // its cells have already been written to the grid above.
                        if (tmplInfo!=null)
                        {//RelationTypes.Statue = 3 为雕像, RelationTypes.Boss = 2 为boss
                            // Both relation types are tracked in the same boss list, so that list
                            // holds statue-type tiles as well as boss-type ones.
                            if (tmplInfo.RelationType == (int)RelationTypes.Statue || tmplInfo.RelationType == (int)RelationTypes.Boss)
                            {
                                // A cell of a boss or statue tile is recorded only when it is
                                // visible. The coordinate check below skips cells already in
                                // bossNodes, so repeated syncs of the same cell add it once. The
                                // stored entry is the BlockNode object decoded from the packet.
                                foreach (var node in nodeList.Nodes)
                                {
                                    if (node.IsVisible)
                                    {
                                        var prevBossNode = bossNodes.FirstOrDefault(o => (o.X == node.X) && (o.Y == node.Y));
                                        if (prevBossNode == null)
                                            bossNodes.Add(node);
                                    }
                                }
                            }
                        } 
                    }
                }      
            }
            

            // Raised only after both the base fields and the grid are written, so handlers see the
            // complete refreshed map.
            if (SyncMiningMapEvent != null)
            {
                SyncMiningMapEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// 从地图上初始化好的boss数据
        /// </summary>
        private readonly List<BlockNode> bossNodes = new List<BlockNode>();
        
        /// <summary>
        /// 获取boss所在的位置
        /// </summary>
        /// <returns></returns>
        public List<BlockNode> GetBossBlockNode()
        {
            // Iterates over a ToArray snapshot because removing items from a List while
            // enumerating the list itself would throw InvalidOperationException. An entry is
            // dropped when its grid cell is null or its tile id is 99, the same value that makes
            // OnDigResult remove a tracked cell.
            foreach (BlockNode node in bossNodes.ToArray())
            {
                BlockNodeEx mapData = Model.MiningMap.MapData[node.X, node.Y];
                if (mapData == null)
                {
                    bossNodes.Remove(node);
                }
                else
                {
                    if (mapData.TileId == (byte)99) bossNodes.Remove(node);
                }

            }
            // Returns the controller's own list, not a copy. Callers therefore see changes made by
            // later packets, and any change a caller makes alters the tracked set.
            return bossNodes;
        }

        /// <summary>
        /// 更新矿坑基本数据
        /// </summary>
        /// <param name="mapBase"></param>
        internal override void OnUpdateMiningMapBaseData(MiningMapBase mapBase)
        {
            // A null base record is ignored. Otherwise the same 14 values a full sync copies are
            // applied through the pause queue. The grid is left untouched and no event is raised.
            if (mapBase != null)
            {
                // The lambda captures this packet's mapBase. A queued update therefore applies
                // this packet's values at the point it is replayed, and later queued updates still
                // overwrite it in arrival order.
                AddOrRunUpdateDataFunction((()=>
                {
                    Model.MiningMap.MiningPickNum = mapBase.MiningPickNum;
                    Model.MiningMap.BuyMiningPickNumTop = mapBase.BuyMiningPickNumTop;
                    Model.MiningMap.DiggingNode = mapBase.DiggingNode;
                    Model.MiningMap.ExpandSight = mapBase.ExpandSight;
                    Model.MiningMap.LevelMiningPickNumTop = mapBase.LevelMiningPickNumTop;
                    Model.MiningMap.MiningPickLevel = mapBase.MiningPickLevel;
                    Model.MiningMap.StatueLevel = mapBase.StatueLevel;
                    Model.MiningMap.StatueCount = mapBase.StatueCount;
                    Model.MiningMap.MaxMiningDepth = mapBase.MaxMiningDepth;
                    Model.MiningMap.LastRefreshTime = mapBase.LastRefreshTime;
                    Model.MiningMap.LastResetTime = mapBase.LastResetTime;
                    Model.MiningMap.DigQueueIds = mapBase.DigQueueIds;
                    Model.MiningMap.Boss = mapBase.Boss;
                    Model.MiningMap.DiggingProxys = mapBase.DiggingProxys;
                }));
            }
        }

        /// <summary>
        /// 重置挖矿地图事件
        /// </summary>
        /// <param name="result"></param>
        internal override void OnResetMiningMapResult(ResetMiningMapResult result)
        {
            // Forwards the reset result to subscribers unchanged; no model data is changed here.
            if (ResetMiningMapResultEvent != null)
            {
                ResetMiningMapResultEvent(this, new ResetMiningMapResultEventArgs()
                {
                    Result = result
                });
            }
        }

        /// <summary>
        /// 尝试挖矿事件
        /// </summary>
        /// <param name="result"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="fightStrength"></param>
        /// <param name="costFood"></param>
        internal override void OnPreDigTestResult(DigResult result, byte x, byte y, int fightStrength, int costFood, int coolingTime)
        {
            // Forwards the test result for cell (x, y), with its strength, food and cooling
            // figures, to subscribers unchanged. The model is not touched.
            if (PreDigTestEvent != null)
            {
                PreDigTestEvent(this, new PreDigTestEventArgs()
                {
                    Result = result,
                    X = x,
                    Y = y,
                    FightStrength = fightStrength,
                    CostFood = costFood,
                    CoolingTime = coolingTime
                });
            }
        }


        /// <summary>
        /// 挖矿事件
        /// </summary>
        /// <param name="result"></param>
        /// <param name="nodeBlocks"></param>
        /// <param name="diggingNode"></param>
        internal override void OnDigResult(DigResult result, MapTileNode[] nodeBlocks, DiggingBlockNode diggingNode, int maxDigDepth)
        {
            //如果在关闭状态下直接更新数据
            AddOrRunUpdateDataFunction((() =>
            {
                // Both flags start false. Results other than Normal and OnlyExpandSight, and digs
                // that reveal no boss or statue tile, still raise DigEvent, with both flags false.
                bool hasStatue = false;
                bool hasBoss = false;
                if (result == DigResult.Normal || result == DigResult.OnlyExpandSight)
                {          
                    // DiggingNode and MaxMiningDepth are replaced only on these two results. Any
                    // other result leaves the grid, the digging node and the depth as they were.
                    Model.MiningMap.DiggingNode = diggingNode;
                    Model.MiningMap.MaxMiningDepth = maxDigDepth;
                    if (nodeBlocks != null)
                    {
                        foreach (MapTileNode block in nodeBlocks)
                        {
                            // MapData is allocated only by OnSyncMiningMapResult, so a sync must
                            // have been handled before a dig reply arrives. Coordinates must fit
                            // that grid, and missing cells are created on demand as in the sync
                            // path.
                            if (Model.MiningMap.MapData[block.X, block.Y] == null)
                            {
                                Model.MiningMap.MapData[block.X, block.Y] = new BlockNodeEx();
                            }
                            // MapTileNodeReadProxy reads NodeId as a single byte, so it is stored
                            // in the byte-sized TileId without a cast or truncation.
                            Model.MiningMap.MapData[block.X, block.Y].TileId = block.NodeId;
                            Model.MiningMap.MapData[block.X, block.Y].IsVisible = block.IsVisible;


                            // The removal check runs for every changed cell, visible or not. A
                            // tracked cell that comes back with tile 99 is therefore dropped even
                            // when it is hidden.
                            BlockNode bosNode = bossNodes.FirstOrDefault(o => (o.X == block.X) && (o.Y == block.Y));
                            if (bosNode != null)
                            {
                                if (block.NodeId == (byte)99)//99是消失的boss
                                {
                                    bossNodes.Remove(bosNode);
                                }
                            }
                            // Only visible cells are looked up in the tile templates. A statue or
                            // boss tile appends a fresh BlockNode built from the cell's
                            // coordinates and marked visible.
                            if (block.IsVisible)
                            {
                                TileTemplate tmplInfo = Templates.GetTileTemplate(block.NodeId);
                                if (tmplInfo != null)
                                {
                                    // Statue tiles set hasStatue and boss tiles set hasBoss.
                                    // Events report those flags exactly as set here.
                                    if (tmplInfo.RelationType == (int)RelationTypes.Statue)
                                    {
                                        hasStatue = true;
                                        bossNodes.Add(new BlockNode() { X = block.X, Y = block.Y, IsVisible = true });
                                    }
                                    else if (tmplInfo.RelationType == (int)RelationTypes.Boss)
                                    {
                                        hasBoss = true;
                                        bossNodes.Add(new BlockNode() { X = block.X, Y = block.Y, IsVisible = true });
                                    }
                                }
                            }
                        }
                    }   
                }

                // DigEvent fires inside the queued action. While updates are paused, subscribers
                // hear about the dig only when the queue is replayed, and by then the model
                // already reflects it.
                if (DigEvent != null)
                {
                    DigEvent(this, new DigEventArgs()
                    {
                        Result = result,
                        HasStatue=hasStatue,
                        HasBoss=hasBoss
                    });
                }
            }));

            
        }

        /// <summary>
        /// 挑选矿石事件
        /// </summary>
        /// <param name="resId"></param>
        /// <param name="resCount"></param>
        /// <param name="result"></param>
        internal override void OnPickOreResult(int resId, int resCount, PickOreResult result)
        {
            // Forwards the resource id, count and result unchanged; no resource totals are applied
            // to the model here.
            if (PickOreEvent != null)
            {
                PickOreEvent(this, new PickOreEventArgs()
                {
                    ResId = resId,
                    ResCount = resCount,
                    Result = result
                });
            }
        }

        /// <summary>
        /// 使用雷管事件
        /// </summary>
        /// <param name="result"></param>
        /// <param name="needDetonatorNum"></param>
        internal override void OnUseDetonatorResult(UseDetonatorResult result, int needDetonatorNum)
        {
            // Forwards the result and the needed detonator count; no model state changes.
            if (UseDetonatorResultEvent != null)
            {
                UseDetonatorResultEvent(this, new UseDetonatorResultEventArgs()
                {
                    Result = result,
                    NeedDetonatorNum = needDetonatorNum
                });
            }
        }

        /// <summary>
        /// 使用雷管消除障碍事件
        /// </summary>
        /// <param name="result"></param>
        internal override void OnUseDetonatorForRockResult(UseDetonatorResult result)
        {
            // Reuses UseDetonatorResultEventArgs but sets only Result, because this reply carries
            // nothing else. NeedDetonatorNum is left unset.
            if (UseDetonatorForRockResultEvent != null)
            {
                UseDetonatorForRockResultEvent(this, new UseDetonatorResultEventArgs()
                {
                    Result = result
                });
            }
        }

        /// <summary>
        /// 使用体力恢复工具结果事件
        /// </summary>
        /// <param name="result"></param>
        /// <param name="miningPickNum"></param>
        internal override void OnUseMiningToolkitResult(UseMiningToolkitResult result, int miningPickNum)
        {
            // The new pick count goes only to subscribers. Model.MiningMap.MiningPickNum keeps its
            // old value until a base-data update or a sync replaces it.
            if (UseMiningToolkitResultEvent != null)
            {
                UseMiningToolkitResultEvent(this, new UseMiningToolkitResultEventArgs()
                {
                    Result = result,
                    MiningPickNum = miningPickNum
                });
            }
        }

        /// <summary>
        /// 刷新boss事件，更新地图显示
        /// </summary>
        /// <param name="boss"></param>
        internal override void OnRefreshBoss(BossNode boss)
        {
            //如果在关闭状态下直接更新数据
            AddOrRunUpdateDataFunction((() =>
            {
                // Replaces the model's boss record and writes the boss tile into its grid cell,
                // creating the cell if needed. The cell is marked not visible regardless of its
                // previous state.
                Model.MiningMap.Boss = boss;
                if (Model.MiningMap.MapData[boss.X, boss.Y] == null)
                {
                    Model.MiningMap.MapData[boss.X, boss.Y] = new BlockNodeEx();
                }
                // BossNode.TileId is read as an Int32, so only its low 8 bits reach the byte-sized
                // grid cell.
                Model.MiningMap.MapData[boss.X, boss.Y].TileId = (byte)boss.TileId;
                Model.MiningMap.MapData[boss.X, boss.Y].IsVisible = false;
                // The event sits inside the queued action, so while updates are paused it is
                // delayed together with the model change it reports.
                if (RefreshBossEvent != null)
                {
                    RefreshBossEvent(this, new RefreshBossEventArgs()
                    {
                        Result = boss
                    });
                }
            }));
            
        }

        /// <summary>
        /// 购买挖矿工具事件
        /// </summary>
        /// <param name="result"></param>
        internal override void OnBuyDigToolsResult(BuyDigToolsResult result)
        {
            // Forwards the purchase result only; nothing in the model is updated here.
            if (BuyDigToolsResultEvent != null)
            {
                BuyDigToolsResultEvent(this, new BuyDigToolsResultEventArgs()
                {
                    Result = result
                });
            }
        }

        /// <summary>
        /// 控制是否更新数据
        /// </summary>
        public bool IsPauseUpdate
        {
            // While this is true, replies routed through AddOrRunUpdateDataFunction are deferred.
            // Setting it back to false does not by itself run the actions already queued.
            get;
            set;
        }


        /// <summary>
        /// 用于缓存更新数据的操作
        /// </summary>
        public List<Action> UpdateDataQueue = new List<Action>();

        /// <summary>
        /// The single gate for deferred updates. When paused, the action is appended to
        /// UpdateDataQueue in arrival order; otherwise it runs at once, synchronously on the
        /// calling thread. Running the list front to back later reproduces the packet order, so
        /// later packets overwrite earlier ones just as they would live.
        /// </summary>
        private void AddOrRunUpdateDataFunction(Action action)
        {
            if (IsPauseUpdate)
                UpdateDataQueue.Add(action);
            else
                action();
        }

        /// <summary>
        /// 更新节点状态的事件
        /// </summary>
        /// <param name="node"></param>
        /// <param name="tileId"></param>
        internal override void OnUpdateNodeBlockStatus(BlockNode node, byte tileId)
        {
            //如果在关闭状态下直接更新数据
            AddOrRunUpdateDataFunction((() =>
            {
                // The cell at (node.X, node.Y) must already exist in MapData, because this path
                // writes TileId without creating it. The IsVisible value decoded with the node is
                // not used; only the tile id changes.
                Model.MiningMap.MapData[node.X, node.Y].TileId = tileId;
                // When the cell currently being dug turns to tile 99, the digging node's NodeId
                // becomes -1. For example, while digging at (5, 7), a status packet for (5, 7)
                // with tile 99 sets DiggingNode.NodeId to -1. The same packet for (5, 8) changes
                // only the grid.
                if (Model.MiningMap.DiggingNode.X == node.X && Model.MiningMap.DiggingNode.Y == node.Y && tileId == 99)
                {
                    Model.MiningMap.DiggingNode.NodeId = -1;
                }
            }));
        }

        /// <summary>
        /// 战斗遇怪事件
        /// </summary>
        /// <param name="result"></param>
        /// <param name="leftTime"></param>
        internal override void OnFightMonsterResult(FightMonsterResult result, int leftTime)
        {
            // Forwards the fight result and remaining time unchanged; no model change.
            if (FightMonsterResultEvent != null)
            {
                FightMonsterResultEvent(this, new FightMonsterResultEventArgs()
                {
                    Result = result,
                    LeftTime = leftTime
                });
            }
        }

        /// <summary>
        /// 购买挖矿体力上限结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="levelMiningPickTop"></param>
        /// <param name="buyMiningPickTop"></param>
        internal override void OnBuyMiningPickTopResult(BuyMiningPickTopResult result, int levelMiningPickTop, int buyMiningPickTop)
        {
            // Both caps are written immediately, outside the pause queue, and whatever the result.
            // They are set before the event, so GetMaxPickNum already returns the new total inside
            // event handlers.
            Model.MiningMap.LevelMiningPickNumTop = levelMiningPickTop;
            Model.MiningMap.BuyMiningPickNumTop = buyMiningPickTop;
            if (BuyMiningPickTopResultEvent != null)
            {
                BuyMiningPickTopResultEvent(this, new BuyMiningPickTopResultEventArgs()
                {
                    Result = result,
                    LevelMiningPickTop = levelMiningPickTop,
                    BuyMiningPickTop = buyMiningPickTop
                });
            }
        }

        /// <summary>
        /// 购买挖矿队列时间
        /// </summary>
        /// <param name="result"></param>
        /// <param name="digQueueIds"></param>
        internal override void OnBuyDigQueueResult(BuyDigQueueResult result, int[] digQueueIds)
        {
            // Only a successful purchase replaces the model's queue ids, but subscribers receive
            // the decoded array in every case.
            if (result == BuyDigQueueResult.Success)
            {
                Model.MiningMap.DigQueueIds = digQueueIds;
            }
            if (BuyDigQueueResultEvent != null)
            {
                BuyDigQueueResultEvent(this, new BuyDigQueueResultEventArgs()
                {
                    Result = result,
                    DigQueueIds = digQueueIds
                });
            }
        }

        /// <summary>
        /// 添加挖矿队列结果事件
        /// </summary>
        /// <param name="result"></param>
        /// <param name="projectId"></param>
        /// <param name="startTime"></param>
        internal override void OnAddDiggingProxyResult(AddDiggingProxyResult result, int projectId, long startTime)
        {
            // On success the proxy array is copied to a list, extended and turned back into a new
            // array. The model then points at the new array, so any earlier reference to the old
            // array keeps the old contents.
            if (result == AddDiggingProxyResult.Success)
            {
                List<DiggingProxy> diggingProxys = Model.MiningMap.DiggingProxys.ToList();
                diggingProxys.Add(new DiggingProxy()
                {
                    ProjectId = projectId,
                    StartTime = startTime
                });
                Model.MiningMap.DiggingProxys = diggingProxys.ToArray();
            }
            if (AddDiggingProxyResultEvent != null)
            {
                AddDiggingProxyResultEvent(this, new AddDiggingProxyResultEventArgs()
                {
                    Result = result
                });
            }
        }

        /// <summary>
        /// 获取挖矿队列结果事件
        /// </summary>
        /// <param name="result"></param>
        /// <param name="projectId"></param>
        internal override void OnGetDiggingProxyResult(GetDiggingProxyResult result, int projectId)
        {
            // On success, the first proxy with a matching ProjectId is removed through the same
            // copy-and-replace step as adding. If several share that id, only one goes. An unknown
            // id or a null array leaves the model as it was, and the event is raised either way.
            if (result == GetDiggingProxyResult.Success)
            {
                if (Model.MiningMap.DiggingProxys != null)
                {
                    List<DiggingProxy> diggingProxys = Model.MiningMap.DiggingProxys.ToList();
                    DiggingProxy diggingProxy = diggingProxys.FirstOrDefault(o => o.ProjectId == projectId);
                    if (diggingProxy != null)
                    {
                        diggingProxys.Remove(diggingProxy);
                        Model.MiningMap.DiggingProxys = diggingProxys.ToArray();
                    }
                }
            }
            if (GetDiggingProxyResultEvent != null)
            {
                GetDiggingProxyResultEvent(this, new GetDiggingProxyResultEventArgs()
                {
                    Result = result,
                    ProjectId = projectId
                });
            }
        }

        /// <summary>
        /// Statue level and count go through the pause queue like the other map changes, and no
        /// event is raised for them.
        /// </summary>
        internal override void OnUpdateStatueLevelAndCount(int level, int count)
        {
            //如果在关闭状态下直接更新数据
            AddOrRunUpdateDataFunction((() =>
            {
                Model.MiningMap.StatueLevel = level;
                Model.MiningMap.StatueCount = count;
            }));
        }

        /// <summary>
        /// Forwards the remaining cooling time only; nothing is stored.
        /// </summary>
        internal override void OnRequestCoolingTimeResult(int time)
        {
            if (RequestCoolingTimeResultEvent != null)
            {
                RequestCoolingTimeResultEvent(this, new RequestCoolingTimeResultEventArgs()
                {
                    LeftTime = time
                });
            }
        }

        /// <summary>
        /// Forwards the resource ids and count exactly as decoded; nothing is stored in the model.
        /// </summary>
        internal override void OnSyncMiningMapDigAgentResourceResult(int[] resIds, int num)
        {
            if (SyncMiningMapDigAgentResourceEvent != null)
            {
                SyncMiningMapDigAgentResourceEvent(this, new SyncMiningMapDigAgentResourceEventArgs()
                {
                    ResIds = resIds,
                    Num = num
                });
            }
        }

        /// <summary>
        /// 刷新完成的项目数
        /// </summary>
        public int RefreshProjectProxyStatus()
        {
            // Counts the proxies whose elapsed time has reached their template's CostTime. Elapsed
            // time is OneServer.NowTime.Ticks minus StartTime, divided by Templates.TenMillion
            // with integer division and cast to int. With a divisor D, a difference of 3600·D + D
            // − 1 gives 3600, which counts for a CostTime of 3600 but not for 3601. A null model,
            // a null array or a project without a template contributes nothing, so the result can
            // be 0.
            int nNum = 0;
            if (Model.MiningMap != null && Model.MiningMap.DiggingProxys != null)
            {
				foreach (var o in Model.MiningMap.DiggingProxys)
                {
                    ProjectTypeTemplate tmplInfo = Templates.GetProjectTypeTemplate(o.ProjectId);
                    if (tmplInfo != null)
                    {
                        int cost = (int)((OneServer.NowTime.Ticks - o.StartTime) / Templates.TenMillion);
                        if (cost >= tmplInfo.CostTime)
                        {
                            nNum++;
                        }
                    }
                }
            }
            return nNum;
        }
        /// <summary>
        /// 同步挖矿地图事件
        /// </summary>
        public event EventHandler<EventArgs> SyncMiningMapEvent;

        /// <summary>
        /// 尝试挖矿事件
        /// </summary>
        public event EventHandler<PreDigTestEventArgs> PreDigTestEvent;

        /// <summary>
        /// 挖矿事件
        /// </summary>
        public event EventHandler<DigEventArgs> DigEvent;

        /// <summary>
        /// 挑选矿石事件
        /// </summary>
        public event EventHandler<PickOreEventArgs> PickOreEvent;

        /// <summary>
        /// 使用雷管事件
        /// </summary>
        public event EventHandler<UseDetonatorResultEventArgs> UseDetonatorResultEvent;

        /// <summary>
        /// 使用体力恢复工具事件
        /// </summary>
        public event EventHandler<UseMiningToolkitResultEventArgs> UseMiningToolkitResultEvent;

        /// <summary>
        /// 重置挖矿事件
        /// </summary>
        public event EventHandler<ResetMiningMapResultEventArgs> ResetMiningMapResultEvent;

        /// <summary>
        /// 使用雷管消除障碍事件
        /// </summary>
        public event EventHandler<UseDetonatorResultEventArgs> UseDetonatorForRockResultEvent;

        /// <summary>
        /// 刷新boss事件
        /// </summary>
        public event EventHandler<RefreshBossEventArgs> RefreshBossEvent;

        /// <summary>
        /// 购买挖矿工具事件
        /// </summary>
        public event EventHandler<BuyDigToolsResultEventArgs> BuyDigToolsResultEvent;

        /// <summary>
        /// 战斗遇怪事件
        /// </summary>
        public event EventHandler<FightMonsterResultEventArgs> FightMonsterResultEvent;

        /// <summary>
        /// 购买挖矿体力上限事件
        /// </summary>
        public event EventHandler<BuyMiningPickTopResultEventArgs> BuyMiningPickTopResultEvent;

        /// <summary>
        /// 购买挖矿队列事件
        /// </summary>
        public event EventHandler<BuyDigQueueResultEventArgs> BuyDigQueueResultEvent;

        /// <summary>
        /// 添加挖矿代理队列事件
        /// </summary>
        public event EventHandler<AddDiggingProxyResultEventArgs> AddDiggingProxyResultEvent;

        /// <summary>
        /// 获取挖矿代理队列事件
        /// </summary>
        public event EventHandler<GetDiggingProxyResultEventArgs> GetDiggingProxyResultEvent;

        /// <summary>
        /// 请求冷却时间结果事件
        /// </summary>
        public event EventHandler<RequestCoolingTimeResultEventArgs> RequestCoolingTimeResultEvent;

        /// <summary>
        /// 同步挖矿-挖矿代理项目资源事件
        /// </summary>
        public event EventHandler<SyncMiningMapDigAgentResourceEventArgs> SyncMiningMapDigAgentResourceEvent;

        #region NetControllerHasBeen

        /// <summary>
        /// The decoding side of the controller. It owns no model data; it only turns each packet
        /// into typed arguments for the BaseMiningMapController overrides held in module.
        /// </summary>
        private class ControllerPacketHandler
        {
            private BaseMiningMapController module;

            public ControllerPacketHandler(NetController net, BaseMiningMapController logic)
            {
                PacketHandlerManager = net.PacketHandlers;
                module = logic;
                // Each ushort id is bound to one reader. The readers below must consume fields in
                // the exact order and width the sender writes them, or every later field in that
                // packet is misread.
                PacketHandlerManager.Register((ushort)2105, OnSyncMiningMapResult);
                PacketHandlerManager.Register((ushort)2130, OnUpdateMiningMapBaseData);
                PacketHandlerManager.Register((ushort)2111, OnResetMiningMapResult);
                PacketHandlerManager.Register((ushort)2129, OnPreDigTestResult);
                PacketHandlerManager.Register((ushort)2101, OnDigResult);
                PacketHandlerManager.Register((ushort)2118, OnUpdateNodeBlockStatus);
                PacketHandlerManager.Register((ushort)2103, OnPickOreResult);
                PacketHandlerManager.Register((ushort)2107, OnUseDetonatorResult);
                PacketHandlerManager.Register((ushort)2113, OnUseDetonatorForRockResult);
                PacketHandlerManager.Register((ushort)2109, OnUseMiningToolkitResult);
                PacketHandlerManager.Register((ushort)2115, OnRefreshBoss);
                PacketHandlerManager.Register((ushort)2117, OnBuyDigToolsResult);
                PacketHandlerManager.Register((ushort)2119, OnFightMonsterResult);
                PacketHandlerManager.Register((ushort)2121, OnBuyMiningPickTopResult);
                PacketHandlerManager.Register((ushort)2123, OnBuyDigQueueResult);
                PacketHandlerManager.Register((ushort)2125, OnAddDiggingProxyResult);
                PacketHandlerManager.Register((ushort)2127, OnGetDiggingProxyResult);


                PacketHandlerManager.Register((ushort)2131, OnUpdateStatueLevelAndCount);
                PacketHandlerManager.Register((ushort)2133, OnRequestCoolingTimeResult);
                PacketHandlerManager.Register((ushort)2135, OnSyncMiningMapDigAgentResourceResult);
            }

            //挖矿地图返回
            private void OnSyncMiningMapResult(NetState netstate, PacketReader reader)
            {
                // The node lists come first, as an Int32 count followed by that many lists, then
                // the base record. A count of 0 yields an empty array rather than null, and a
                // negative count makes the array allocation throw OverflowException.
                int nodeBlockCount = reader.ReadInt32();
                NodeList[] nodeBlocks = new NodeList[nodeBlockCount];
                for (int i = 0; i < nodeBlockCount; i++)
                {
                    nodeBlocks[i] = NodeListReadProxy.Read(reader);
                }
                MiningMapBase mapBase = MiningMapBaseReadProxy.Read(reader);
                module.OnSyncMiningMapResult(nodeBlocks, mapBase);
            }

            //更新矿坑信息
            private void OnUpdateMiningMapBaseData(NetState netstate, PacketReader reader)
            {
                // The whole packet is one base record, decoded by the same reader a full sync uses
                // for its trailing record.
                MiningMapBase mapBase = MiningMapBaseReadProxy.Read(reader);
                module.OnUpdateMiningMapBaseData(mapBase);
            }

            //重制挖矿地图返回
            private void OnResetMiningMapResult(NetState netstate, PacketReader reader)
            {
                // The result byte is cast straight to the enum; C# accepts values outside the
                // declared members without complaint.
                ResetMiningMapResult result = (ResetMiningMapResult)reader.ReadByte();
                module.OnResetMiningMapResult(result);
            }

            //尝试挖矿返回
            private void OnPreDigTestResult(NetState netstate, PacketReader reader)
            {
                // Field order is the result byte, the x and y bytes, then three Int32 values for
                // fight strength, food cost and cooling time.
                DigResult result = (DigResult)reader.ReadByte();
                byte x = reader.ReadByte();
                byte y = reader.ReadByte();
                int fightStrength = reader.ReadInt32();
                int costFood = reader.ReadInt32();
                int coolingTime = reader.ReadInt32();
                module.OnPreDigTestResult(result, x, y, fightStrength, costFood, coolingTime);
            }

            //挖矿返回
            private void OnDigResult(NetState netstate, PacketReader reader)
            {
                // The count-prefixed tile list sits between the result byte and the digging node,
                // and the maximum depth comes last.
                DigResult result = (DigResult)reader.ReadByte();
                int nodeBlockCount = reader.ReadInt32();
                MapTileNode[] nodeBlocks = new MapTileNode[nodeBlockCount];
                for (int i = 0; i < nodeBlockCount; i++)
                {
                    nodeBlocks[i] = MapTileNodeReadProxy.Read(reader);
                }
                DiggingBlockNode diggingNode = DiggingBlockNodeReadProxy.Read(reader);
                int maxDigDepth = reader.ReadInt32();
                module.OnDigResult(result, nodeBlocks, diggingNode, maxDigDepth);
            }

            //更新节点状态
            private void OnUpdateNodeBlockStatus(NetState netstate, PacketReader reader)
            {
                // A full BlockNode, including its visibility flag, is read so the stream stays
                // aligned, even though only X and Y are used afterwards.
                BlockNode node = BlockNodeReadProxy.Read(reader);
                byte tileInfo = reader.ReadByte();
                module.OnUpdateNodeBlockStatus(node, tileInfo);
            }

            //挑矿
            private void OnPickOreResult(NetState netstate, PacketReader reader)
            {
                int resId = reader.ReadInt32();
                int resCount = reader.ReadInt32();
                // Here the result byte comes after the two Int32 values, while most other replies
                // put it first.
                PickOreResult result = (PickOreResult)reader.ReadByte();
                module.OnPickOreResult(resId, resCount, result);
            }

            //挑矿雷管使用
            private void OnUseDetonatorResult(NetState netstate, PacketReader reader)
            {
                UseDetonatorResult result = (UseDetonatorResult)reader.ReadByte();
                // The result byte comes first and the detonator count follows as an Int32.
                int needDetonatorNum = reader.ReadInt32();
                module.OnUseDetonatorResult(result, needDetonatorNum);
            }

            //矿洞障碍雷管
            private void OnUseDetonatorForRockResult(NetState netstate, PacketReader reader)
            {
                UseDetonatorResult result = (UseDetonatorResult)reader.ReadByte();
                module.OnUseDetonatorForRockResult(result);
            }

            //使用体力恢复工具
            private void OnUseMiningToolkitResult(NetState netstate, PacketReader reader)
            {
                UseMiningToolkitResult result = (UseMiningToolkitResult)reader.ReadByte();
                // The result byte is followed by the pick count as an Int32.
                int miningPickNum = reader.ReadInt32();
                module.OnUseMiningToolkitResult(result, miningPickNum);
            }

            //刷新Boss，Boss重生
            private void OnRefreshBoss(NetState netstate, PacketReader reader)
            {
                BossNode bossNode = BossNodeReadProxy.Read(reader);
                module.OnRefreshBoss(bossNode);
            }

            //购买挖矿工具结果
            private void OnBuyDigToolsResult(NetState netstate, PacketReader reader)
            {
                BuyDigToolsResult result = (BuyDigToolsResult)reader.ReadByte();
                module.OnBuyDigToolsResult(result);
            }

            //战斗遇怪
            private void OnFightMonsterResult(NetState netstate, PacketReader reader)
            {
                FightMonsterResult result = (FightMonsterResult)reader.ReadByte();
                // The remaining time follows the result byte as an Int32.
                int leftTime = reader.ReadInt32();
                module.OnFightMonsterResult(result, leftTime);
            }

            //购买挖矿体力上限结果
            private void OnBuyMiningPickTopResult(NetState netstate, PacketReader reader)
            {
                BuyMiningPickTopResult result = (BuyMiningPickTopResult)reader.ReadByte();
                // The level cap is read before the bought cap; swapping these reads would exchange
                // the two caps silently.
                int levelMiningPickTop = reader.ReadInt32();
                int buyMiningPickTop = reader.ReadInt32();
                module.OnBuyMiningPickTopResult(result, levelMiningPickTop, buyMiningPickTop);
            }

            //购买挖矿队列位置
            private void OnBuyDigQueueResult(NetState netstate, PacketReader reader)
            {
                BuyDigQueueResult result = (BuyDigQueueResult)reader.ReadByte();
                // Uses the same count-prefix pattern as the node lists: an Int32 length, then that
                // many Int32 ids.
                int digQueueCount = reader.ReadInt32();
                int[] digQueueIds = new int[digQueueCount];
                for (int i = 0; i < digQueueCount; i++)
                {
                    digQueueIds[i] = reader.ReadInt32();
                }
                module.OnBuyDigQueueResult(result, digQueueIds);
            }

            //添加挖矿项目
            private void OnAddDiggingProxyResult(NetState netstate, PacketReader reader)
            {
                AddDiggingProxyResult result = (AddDiggingProxyResult)reader.ReadByte();
                int projectId = reader.ReadInt32();
                // StartTime is a 64-bit value. RefreshProjectProxyStatus later subtracts it from
                // OneServer.NowTime.Ticks.
                long startTime = reader.ReadLong64();
                module.OnAddDiggingProxyResult(result, projectId, startTime);
            }

            //获取挖矿任务中心返回
            private void OnGetDiggingProxyResult(NetState netstate, PacketReader reader)
            {
                GetDiggingProxyResult result = (GetDiggingProxyResult)reader.ReadByte();
                int projectId = reader.ReadInt32();
                module.OnGetDiggingProxyResult(result, projectId);
            }

            /// <summary>
            /// Level is read before count, and both are Int32.
            /// </summary>
            private void OnUpdateStatueLevelAndCount(NetState netstate, PacketReader reader)
            {
                int statueLevel = reader.ReadInt32();
                int count = reader.ReadInt32();
                module.OnUpdateStatueLevelAndCount(statueLevel, count);
            }

            /// <summary>
            /// Carries a single Int32 and no result byte.
            /// </summary>
            private void OnRequestCoolingTimeResult(NetState netstate, PacketReader reader)
            {
                int leftTime = reader.ReadInt32();
                module.OnRequestCoolingTimeResult(leftTime);
            }
            /// <summary>
            /// An Int32 count of resource ids, the ids themselves, then one Int32 number.
            /// </summary>
            private void OnSyncMiningMapDigAgentResourceResult(NetState netstate, PacketReader reader)
            {
                int resIdsCount = reader.ReadInt32();
                int[] resIds = new int[resIdsCount];
                for (int i = 0; i < resIdsCount; i++)
                {
                    resIds[i] = reader.ReadInt32();
                }
                int num = reader.ReadInt32();
                module.OnSyncMiningMapDigAgentResourceResult(resIds, num);
            }

            #region ReadProxy

            /// <summary>
            /// Set from the NetController's handler table in the constructor, where every
            /// registration goes through it.
            /// </summary>
            public PacketHandlersBase PacketHandlerManager
            {
                get;
                set;
            }

            /// <summary>
            /// Wire layout of a cell: an X byte, a Y byte, then the visibility flag.
            /// </summary>
            private class BlockNodeReadProxy
            {
                public static BlockNode Read(PacketReader reader)
                {
                    BlockNode result = new BlockNode();
                    result.X = reader.ReadByte();
                    result.Y = reader.ReadByte();
                    result.IsVisible = reader.ReadBoolean();
                    return result;
                }
            }

            private class NodeListReadProxy
            {
                /// <summary>
                /// NodeId comes first, then an Int32 count and that many BlockNodes, all of which
                /// share that tile id.
                /// </summary>
                public static NodeList Read(PacketReader reader)
                {
                    NodeList result = new NodeList();
                    result.NodeId = reader.ReadInt32();
                    int nodeCount = reader.ReadInt32();
                    BlockNode[] nodes = new BlockNode[nodeCount];
                    for (int i = 0; i < nodeCount; i++)
                    {
                        nodes[i] = BlockNodeReadProxy.Read(reader);
                    }
                    result.Nodes = nodes;
                    return result;
                }
            }

            private class DiggingBlockNodeReadProxy
            {
                /// <summary>
                /// The node id is an Int32 here, followed by byte coordinates and a 64-bit start
                /// time.
                /// </summary>
                public static DiggingBlockNode Read(PacketReader reader)
                {
                    DiggingBlockNode result = new DiggingBlockNode();
                    result.NodeId = reader.ReadInt32();
                    result.X = reader.ReadByte();
                    result.Y = reader.ReadByte();
                    result.StartTime = reader.ReadLong64();
                    return result;
                }
            }

            private class BossNodeReadProxy
            {
                /// <summary>
                /// Two Int32 ids, two byte coordinates, a status byte cast to BossStatus without
                /// any range check, and a 64-bit time.
                /// </summary>
                public static BossNode Read(PacketReader reader)
                {
                    BossNode result = new BossNode();
                    result.BossId = reader.ReadInt32();
                    result.TileId = reader.ReadInt32();
                    result.X = reader.ReadByte();
                    result.Y = reader.ReadByte();
                    result.Status = (BossStatus)reader.ReadByte();
                    result.OccurTime = reader.ReadLong64();
                    return result;
                }
            }

            /// <summary>
            /// Used only by MiningMapBaseReadProxy, for each entry of the count-prefixed proxy
            /// list.
            /// </summary>
            private class DiggingProxyReadProxy
            {
                public static DiggingProxy Read(PacketReader reader)
                {
                    DiggingProxy result = new DiggingProxy();
                    result.ProjectId = reader.ReadInt32();
                    result.StartTime = reader.ReadLong64();
                    return result;
                }
            }



            private class MiningMapBaseReadProxy
            {
                public static MiningMapBase Read(PacketReader reader)
                {
                    MiningMapBase result = new MiningMapBase();
                    // Fields are read in fixed order. LastResetTime comes before LastRefreshTime,
                    // so swapping these two reads would silently exchange the values.
                    result.Id = reader.ReadInt32();
                    result.DiggingNode = DiggingBlockNodeReadProxy.Read(reader);
                    result.ExpandSight = reader.ReadInt32();
                    result.MiningPickLevel = reader.ReadInt32();
                    result.LevelMiningPickNumTop = reader.ReadInt32();
                    result.BuyMiningPickNumTop = reader.ReadInt32();
                    result.MiningPickNum = reader.ReadInt32();
                    result.MaxMiningDepth = reader.ReadInt32();
                    result.LastResetTime = reader.ReadLong64();
                    result.LastRefreshTime = reader.ReadLong64();

                    result.StatueLevel = reader.ReadInt32();
                    result.StatueCount = reader.ReadInt32();

                    // The queue ids and the proxies are each count-prefixed with an Int32, with
                    // the boss record between them. Zero counts give empty arrays, never null.
                    int digQueueIdsLength = reader.ReadInt32();
                    int[] digQueueIds = new int[digQueueIdsLength];
                    for (int i = 0; i < digQueueIdsLength; i++)
                    {
                        digQueueIds[i] = reader.ReadInt32();
                    }
                    result.DigQueueIds = digQueueIds;

                    result.Boss = BossNodeReadProxy.Read(reader);

                    int proxysLength = reader.ReadInt32();
                    DiggingProxy[] diggingProxys = new DiggingProxy[proxysLength];
                    for (int i = 0; i < proxysLength; i++)
                    {
                        diggingProxys[i] = DiggingProxyReadProxy.Read(reader);
                    }
                    result.DiggingProxys = diggingProxys;
                    return result;
                }
            }

            private class MapTileNodeReadProxy
            {
                public static MapTileNode Read(PacketReader reader)
                {
                    MapTileNode result = new MapTileNode();
                    // Every tile field is a single byte or flag, and NodeId being a byte is what
                    // lets OnDigResult store it in the grid without a cast.
                    result.NodeId = reader.ReadByte();
                    result.X = reader.ReadByte();
                    result.Y = reader.ReadByte();
                    result.LayerId = reader.ReadByte();
                    result.IsRes = reader.ReadBoolean();
                    result.IsVisible = reader.ReadBoolean();
                    result.IsAdd = reader.ReadBoolean();
                    return result;
                }
            }
            #endregion
        }

        #endregion
        #region 方法
        /// <summary>
        /// 同步挖矿矿地图
        /// </summary>
        public void SyncMiningMapRequest()
        {
            // Each request borrows a writer for its packet id, writes any arguments, sends it on
            // the current NetState and then hands the writer back with ReleaseContent. This one
            // carries no arguments.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2104);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 重置挖矿地图
        /// </summary>
        public void ResetMiningMapRequest(bool useIngot)
        {
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2110);
            // useIngot is the only payload, written as a single boolean.
            writer.Write(useIngot);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 尝试挖矿
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void PreDigTest(byte x, byte y)
        {
            // The coordinates are bytes, the same type as the cell coordinates stored on the grid.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2128);
            writer.Write(x);
            writer.Write(y);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 挖矿
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="isOnlyExpandSight">仅扩展视野，不挖矿</param>
        public void DigRequest(byte x, byte y, bool isOnlyExpandSight)
        {
            // The two byte coordinates are written first and the isOnlyExpandSight flag last.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2100);
            writer.Write(x);
            writer.Write(y);
            writer.Write(isOnlyExpandSight);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 挑选矿石
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void PickOreRequest(byte x, byte y)
        {
            // Sends the target cell as two bytes, x then y.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2102);
            writer.Write(x);
            writer.Write(y);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 使用雷管
        /// </summary>
        public void UseDetonator()
        {
            // Sends only the packet id, with no arguments.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2106);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// The target cell is sent as two bytes, x then y.
        /// </summary>
        public void UseDetonatorForRock(byte x, byte y)
        {
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2112);
            writer.Write(x);
            writer.Write(y);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 使用体力恢复工具
        /// </summary>
        public void UseMiningToolkit()
        {
            // Sends only the packet id, with no arguments.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2108);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 战斗遇怪
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void FightMonster(byte x, byte y)
        {
            // The cell is sent as two bytes, x then y.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2114);
            writer.Write(x);
            writer.Write(y);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 购买挖矿工具
        /// </summary>
        /// <param name="templateId"></param>
        /// <param name="num"></param>
        public void BuyDigTools(int templateId, int num)
        {
            // The template id and count are written as two values, in that order.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2116);
            writer.Write(templateId);
            writer.Write(num);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 购买体力恢复工具
        /// </summary>
        public void BuyMiningToolkit(int shopTemplateId, int num)
        {
            // Same layout as BuyDigTools, a shop template id then a count, but under its own
            // packet id.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2136);
            writer.Write(shopTemplateId);
            writer.Write(num);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 购买挖矿体力上限
        /// </summary>
        public void BuyMiningPickTop(int num)
        {
            // num is the only payload.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2120);
            writer.Write(num);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 购买挖矿队列位置
        /// </summary>
        /// <param name="resId"></param>
        public void BuyDigQueue(int resId)
        {
            // The single argument resId is the whole payload.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2122);
            writer.Write(resId);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 添加挖矿代理项目
        /// </summary>
        /// <param name="projectId"></param>
        public void AddDiggingProxy(int projectId)
        {
            // The project id is the whole payload; a successful reply appends the proxy in
            // OnAddDiggingProxyResult.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2124);
            writer.Write(projectId);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// 获取挖矿代理项目
        /// </summary>
        /// <param name="projectId"></param>
        public void GetDiggingProxy(int projectId)
        {
            // The project id is the whole payload; a successful reply removes the matching proxy
            // in OnGetDiggingProxyResult.
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2126);
            writer.Write(projectId);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// Sends one project id as the whole payload.
        /// </summary>
        public void SyncMiningMapDigAgentResourceRequest(int projectId)
        {
            PacketWriter writer = PacketWriter.AcquireContent((ushort)2134);
            writer.Write(projectId);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        #endregion
    }
}
