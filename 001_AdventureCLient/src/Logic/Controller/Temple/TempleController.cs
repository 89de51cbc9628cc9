/*
 * Keeps the temple shop state in the shared entity model and sends temple requests to the server.
 * The constructor chain registers a nested packet handler for four result packets, each parsed and
 * passed to an override here. The hero sync override reorders the server's hero list into a fixed
 * layout of slots by quality before storing it, while its event still carries the array as
 * received. Trade, unlock and refresh results are raised as events. A successful trade also
 * updates the stored count and marks the hero as traded.
 */
using System.Linq;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Temples;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using DogSE.Library.Log;
using DogSE.Library.Time;

namespace Adventure.Client.Logic.Controller.Temple {
    public class TempleController : BaseTempleController {

        private readonly GameController controller;

        private DogSE.Client.Core.NetController nc;

        public TempleController(GameController gc, DogSE.Client.Core.NetController nc)
            : this(nc) {
            controller = gc;
        }


        private Adventure.Client.Entity.EntityModel Model {
            get { return controller.Model; }
        }

        #region overrideFunctions

        /// <summary>
        /// Arranges heroes into seven slots: one gold or splash-gold, two purple, then four blue.
        /// Heroes are taken in the order received and removed from the working list, so one hero
        /// cannot fill two slots. When too few of a quality exist, FirstOrDefault yields null,
        /// Remove(null) changes nothing, and that slot stays null. Heroes of other qualities, or
        /// beyond these counts, are not stored in TempleHeros.
        /// </summary>
        internal override void OnSyncTempleHerosResult(TempleHero[] heros, int leftSecond, int tradeCount, int refreshCount) {
            var temple = Model.Temple;

            temple.LessTime = leftSecond;
            // Turns the relative countdown into an absolute time on the server clock. For example,
            // 3600 seconds left gives a refresh one hour after OneServer.NowTime.
            temple.NextRefreshTime = OneServer.NowTime.AddSeconds(leftSecond);
            temple.ToDayTradeCount = tradeCount;
            temple.RefreshCount = refreshCount;
            var templeHeros = new System.Collections.Generic.List<TempleHero>();
            // Works on a list copy, so the removals below do not touch the heros array passed to
            // the event.
            var source = heros.ToList();
            for (var i = 0; i < 1; i++) {
                var hero = source.FirstOrDefault(o => o.Quality == QualityType.Gold
                                                      || o.Quality == QualityType.SplashGold);
                templeHeros.Add(hero);
                source.Remove(hero);
            }
            for (var i = 0; i < 2; i++) {
                var hero = source.FirstOrDefault(o => o.Quality == QualityType.Purple);
                templeHeros.Add(hero);
                source.Remove(hero);
            }
            for (var i = 0; i < 4; i++) {
                var hero = source.FirstOrDefault(o => o.Quality == QualityType.Blue);
                templeHeros.Add(hero);
                source.Remove(hero);
            }

            temple.TempleHeros = templeHeros.ToArray();

            // Logs the slot count, which is always seven after the loops above, null slots
            // included.
            Logs.Info("temple hero count = {0}", temple.TempleHeros.Length);
            if (null != SyncTempleHero) {
                // Subscribers receive the array as received, not the reordered temple.TempleHeros.
                SyncTempleHero(this, new SyncTempleHerosResultArgs {
                    Heros = heros,
                    LeftSecond = leftSecond,
                    RefreshCount = refreshCount,
                    ToDayTradeCount = tradeCount
                });
            }
        }

        public event System.EventHandler<SyncTempleHerosResultArgs> SyncTempleHero;

        /// <summary>
        /// On success, counts the trade and flags the first stored hero with that template id. The
        /// null check skips empty slots left by the sync layout. A failed trade changes nothing in
        /// the model but still raises the event.
        /// </summary>
        internal override void OnTradeTempleHeroResult(TradeTempleHeroResult result, int heroTemplateId) {
            if (result == TradeTempleHeroResult.Success) {
                Model.Temple.ToDayTradeCount++;
                var tradeHero = Model.Temple.TempleHeros.FirstOrDefault(o => o != null && o.HeroTemplateId == heroTemplateId);
                if(tradeHero!=null)
                    tradeHero.IsTrade = true;
            }

            if (null != TradeTempleHeroResul) {
                TradeTempleHeroResul(this, new TradeTempleHeroResulArgs {
                    Result = result,
                });
            }
        }

        public event System.EventHandler<TradeTempleHeroResulArgs> TradeTempleHeroResul;

        internal override void OnUnlockTempleResult(UnlockTempleResult result) {
            if (null != UnlockTempleResult) UnlockTempleResult(this, new CommonEvent<UnlockTempleResult>() {
                Result = result
            });
        }

        /// <summary>
        /// IsSplashGold is forwarded from the packet; the model is not changed here.
        /// </summary>
        internal override void OnRefreshTempleResult(RefreshTempleResult result, bool isSplashGold) {
            if (null != RefreshTempleRet) RefreshTempleRet(this, new RefreshTempleResultEventArgs() {
                Result = result,
                IsSplashGold = isSplashGold,
            });

        }
        public event System.EventHandler<RefreshTempleResultEventArgs> RefreshTempleRet;

        public event System.EventHandler<CommonEvent<UnlockTempleResult>> UnlockTempleResult;

        #endregion

        /// <summary>
        /// Stores the connection first, since every send method reads NetState through it.
        /// </summary>
        public TempleController(NetController net)
        {
            nc = net;
            new ControllerPacketHandler(net, this);
        }

        private NetState NetState {
            get { return nc.NetState; }
        }

        #region sendPacket
        public void SyncTempleHeros() {
            PacketWriter pw = PacketWriter.AcquireContent(1501);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// The body is a single Int32 hero id.
        /// </summary>
        public void TradeTempleHero(int heroId) {
            PacketWriter pw = PacketWriter.AcquireContent(1503);
            pw.Write(heroId);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void UnlockTemple() {
            PacketWriter pw = PacketWriter.AcquireContent(1505);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// The body is the Int32 count.
        /// </summary>
        public void RefreshTemple(int count) {
            PacketWriter pw = PacketWriter.AcquireContent(1507);
            pw.Write(count);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }
        #endregion







        #region packetHandler
        private class ControllerPacketHandler {

            private BaseTempleController module;

            public ControllerPacketHandler(NetController net, BaseTempleController logic) {
                this.PacketHandlerManager = net.PacketHandlers;
                module = logic;

                this.PacketHandlerManager.Register(1502, this.OnSyncTempleHerosResult);
                this.PacketHandlerManager.Register(1504, this.OnTradeTempleHeroResult);
                this.PacketHandlerManager.Register(1506, this.OnUnlockTempleResult);
                this.PacketHandlerManager.Register(1508, this.OnRefreshTempleResult);
            }

            public PacketHandlersBase PacketHandlerManager { get; set; }

            /// <summary>
            /// Layout: an Int32 hero count, that many heroes, then the seconds left, trade count
            /// and refresh count as Int32 values.
            /// </summary>
            private void OnSyncTempleHerosResult(NetState netstate, PacketReader reader) {
                var length = reader.ReadInt32();
                var heroArray = new TempleHero[length];
                for (var i = 0; i < length; i++) {
                    heroArray[i] = TempleHeroReadProxy.Read(reader);
                }

                var leftsecond = reader.ReadInt32();
                var tradecount = reader.ReadInt32();
                var refreshcount = reader.ReadInt32();

                module.OnSyncTempleHerosResult(heroArray, leftsecond, tradecount, refreshcount);
            }

            private void OnTradeTempleHeroResult(NetState netstate, PacketReader reader) {
                var result = (TradeTempleHeroResult)reader.ReadByte();
                var tradeHeroTemplateId = reader.ReadInt32();

                module.OnTradeTempleHeroResult(result, tradeHeroTemplateId);
            }

            private void OnUnlockTempleResult(NetState netstate, PacketReader reader) {
                var result = (UnlockTempleResult)reader.ReadByte();

                module.OnUnlockTempleResult(result);
            }

            /// <summary>
            /// A result byte followed by a boolean splash-gold flag.
            /// </summary>
            private void OnRefreshTempleResult(NetState netstate, PacketReader reader) {
                var result = (RefreshTempleResult)reader.ReadByte();
                var isSplashGold = reader.ReadBoolean();

                module.OnRefreshTempleResult(result, isSplashGold);
            }






            private class TempleHeroReadProxy {
                /// <summary>
                /// Per hero: a quality byte, template id, cost, and a traded flag; this order must
                /// match the packet.
                /// </summary>
                public static TempleHero Read(PacketReader reader) {
                    var entity = new TempleHero();
                    entity.Quality = (QualityType)reader.ReadByte();
                    entity.HeroTemplateId = reader.ReadInt32();
                    entity.Cost = reader.ReadInt32();
                    entity.IsTrade = reader.ReadBoolean();
                    return entity;
                }
            }
        }



        #endregion

    }


    #region EventArgs

    /// <summary>
    /// Adds the splash-gold flag to the common result event; Result comes from the base type.
    /// </summary>
    public class RefreshTempleResultEventArgs : CommonEvent<RefreshTempleResult> {
        public bool IsSplashGold {
            get; set;
        }
    }

    public class SyncTempleHerosResultArgs : System.EventArgs {
        public TempleHero[] Heros { get; internal set; }
        public int LeftSecond { get; internal set; }
        public int ToDayTradeCount { get; set; }
        public int RefreshCount { get; set; }
    }

    public class TradeTempleHeroResulArgs : System.EventArgs {
        public TradeTempleHeroResult Result { get; internal set; }
        public int TradeHeroTemplateId { get; set; }
    }

    #endregion
}
