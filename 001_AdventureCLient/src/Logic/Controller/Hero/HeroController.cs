/*
 * Client-side hero management: it decodes server replies about hiring, dismissal, work and rest,
 * awakening, weapon upgrades, hero sync and HP gains, and applies them to the hero list kept in
 * the shared game model. It then raises events for listeners, and it also encodes the outgoing
 * requests for those actions. Incoming data flows from the nested ControllerPacketHandler, which
 * reads each message's fields in a fixed order, into the internal override methods, which mutate
 * Model.HeroTeam.Heros, renumber Index and fire events. Members that reach Model, Team or Heros
 * need the two-argument constructor, because only it sets the game controller. Team bonus totals
 * are recomputed on demand by RefreshTeamSpellProperty, not kept up to date by the handlers.
 */
namespace Adventure.Client.Logic.Controller.Hero {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Adventure.Client.Entity.Common;
    using Adventure.Client.Entity.Hero;
    using Adventure.Client.Entity.Template;
    using Adventure.Client.Logic.Entity.Template.Fight;
    using Adventure.Client.Utils;
    using DogSE.Client.Core;
    using DogSE.Client.Core.Net;
    using DogSE.Client.Core.Task;
    using DogSE.Library.Log;
    using DogSE.Library.Time;
    using Adventure.Client.Entity;
    using Hero = Adventure.Client.Entity.Hero.Hero;
    public class HeroController : BaseHeroController {
        NetController nc;
        /// <summary>
        /// Set only by the two-argument constructor; with the one-argument constructor it stays
        /// null, so Model, Team, Heros and every method using them would throw
        /// NullReferenceException.
        /// </summary>
        readonly GameController controller;

        /// <summary>
        /// Decodes raw messages and forwards them to the base controller. Each handler reads fields
        /// in exactly the order the server writes them, so reordering a read shifts every later
        /// field of that message.
        /// </summary>
        class ControllerPacketHandler {
            private BaseHeroController module;
            /// <summary>
            /// The handler object is kept only by the delegates it registers here, which is why the
            /// outer constructor can discard the result of new.
            /// </summary>
            public ControllerPacketHandler(NetController net, BaseHeroController logic) {
                PacketHandlerManager = net.PacketHandlers;
                this.module = logic;

                this.PacketHandlerManager.Register(1101, this.OnEmployResult);
                this.PacketHandlerManager.Register(1103, this.OnUnEmployResult);
                this.PacketHandlerManager.Register(1122, this.OnUnEmployManyHerosResult);
                this.PacketHandlerManager.Register(1119, this.OnSyncEmployRequestResult);
                this.PacketHandlerManager.Register(1110, this.OnWorkResult);
                this.PacketHandlerManager.Register(1112, this.OnRestResult);
                this.PacketHandlerManager.Register(1115, this.OnAwakeResult);
                this.PacketHandlerManager.Register(1105, this.OnSyncHero);
                this.PacketHandlerManager.Register(1120, this.OnHeroHpAdd);
                this.PacketHandlerManager.Register(1116, this.OnUpgradeWeaponResult);
                this.PacketHandlerManager.Register(1123, this.OnAdvanceWeaponResult);
            }
            public PacketHandlersBase PacketHandlerManager { get; set; }

            /// <summary>
            /// The message is a result byte followed by a count-prefixed list of hero ids.
            /// </summary>
            void OnEmployResult(NetState netstate, PacketReader reader) {
                EmployResult result = (EmployResult)reader.ReadByte();
                int count = reader.ReadInt32();
                int[] newHeroIds = new int[count];
                for (int i = 0; i < count; i++) {
                    newHeroIds[i] = reader.ReadInt32();
                }
                module.OnEmployResult(result, newHeroIds);
            }
            void OnUnEmployResult(NetState netstate, PacketReader reader) {
                UnEmployResult result = (UnEmployResult)reader.ReadByte();
                int Heroid = reader.ReadInt32();
                module.OnUnEmployResult(result, Heroid);
            }
            void OnUnEmployManyHerosResult(NetState netstate, PacketReader reader) {
                UnEmployResult result = (UnEmployResult)reader.ReadByte();
                int c = reader.ReadInt32();
                int[] successHeroIds = new int[c];
                for (int i = 0; i < c; i++) {
                    successHeroIds[i] = reader.ReadInt32();
                }
                module.OnUnEmployManyHerosResult(result, successHeroIds);
            }
            /// <summary>
            /// The message holds two count-prefixed int lists followed by two ints; the two lists
            /// are later paired by index into EmployResouceRequest entries.
            /// </summary>
            void OnSyncEmployRequestResult(NetState netstate, PacketReader reader) {
                int c = reader.ReadInt32();
                int[] type = new int[c];
                for (int i = 0; i < c; i++) {
                    type[i] = reader.ReadInt32();
                }
                int c1 = reader.ReadInt32();
                int[] cost1 = new int[c1];
                for (int i = 0; i < c1; i++) {
                    cost1[i] = reader.ReadInt32();
                }
                int leftSecond = reader.ReadInt32();
                int nextFreeIngotEmployleftSec = reader.ReadInt32();

                module.OnSyncEmployRequestResult(type, cost1, leftSecond, nextFreeIngotEmployleftSec);
            }
            void OnWorkResult(NetState netstate, PacketReader reader) {
                WorkResult result = (WorkResult)reader.ReadByte();
                int heroId = reader.ReadInt32();
                module.OnWorkResult(result, heroId);
            }
            void OnRestResult(NetState netstate, PacketReader reader) {
                RestResult result = (RestResult)reader.ReadByte();
                int heroId = reader.ReadInt32();
                module.OnRestResult(result, heroId);
            }
            void OnAwakeResult(NetState netstate, PacketReader reader) {
                AwakeResult result = (AwakeResult)reader.ReadByte();
                int heroId = reader.ReadInt32();
                int addHp = reader.ReadInt32();
                module.OnAwakeResult(result, heroId, addHp);
            }
            /// <summary>
            /// The message holds a sync type byte, a count, and then that many heroes, each decoded
            /// by HeroReadProxy.
            /// </summary>
            void OnSyncHero(NetState netstate, PacketReader reader) {
                SyncHeroType type = (SyncHeroType)reader.ReadByte();
                int count = reader.ReadInt32();
                Hero[] hero = new Hero[count];
                for (int i = 0; i < count; i++) {
                    hero[i] = HeroReadProxy.Read(reader);
                }
                module.OnSyncHero(type, hero);
            }
            void OnHeroHpAdd(NetState netstate, PacketReader reader) {
                AddHpType type = (AddHpType)reader.ReadByte();
                int heroId = reader.ReadInt32();
                int addHp = reader.ReadInt32();
                module.OnHeroHpAdd(type, heroId, addHp);
            }
            void OnUpgradeWeaponResult(NetState netstate, PacketReader reader) {
                UpgradeWeaponResult result = (UpgradeWeaponResult)reader.ReadByte();
                int heroId = reader.ReadInt32();
                int addHP = reader.ReadInt32();
                module.OnUpgradeWeaponResult(result, heroId, addHP);
            }
            void OnAdvanceWeaponResult(NetState netstate, PacketReader reader) {
                AdvanceWeaponResult result = (AdvanceWeaponResult)reader.ReadByte();
                int heroId = reader.ReadInt32();
                int advanceWeaponLv = reader.ReadInt32();
                module.OnAdvanceWeaponResult(result, heroId, advanceWeaponLv);
            }
            class HeroReadProxy {
                /// <summary>
                /// Field order and widths must match the sender: Quality is one byte, the flags are
                /// booleans and Name is a UTF-8 string. HeroTemplate is not set here; OnSyncHero
                /// attaches it for First and Add syncs.
                /// </summary>
                public static Hero Read(PacketReader reader) {
                    Hero hero = new Hero();
                    hero.HeroId = reader.ReadInt32();
                    hero.HeroTemplateId = reader.ReadInt32();
                    hero.Name = reader.ReadUTF8String();
                    hero.Level = reader.ReadInt32();
                    hero.IsOutFight = reader.ReadBoolean();
                    hero.IsPlayer = reader.ReadBoolean();
                    hero.Exp = reader.ReadInt32();
                    hero.MaxExp = reader.ReadInt32();
                    hero.Quality = (QualityType)reader.ReadByte();
                    hero.AwakeCount = reader.ReadInt32();
                    hero.WeaponLevel = reader.ReadInt32();
                    hero.WeaponAdvanceLevel = reader.ReadInt32();
                    hero.Index = reader.ReadInt32();
                    hero.LevelHP = reader.ReadInt32();
                    hero.ItemHP = reader.ReadInt32();
                    return hero;
                }
            }
        }
        public HeroController(NetController net) {
            nc = net;
            new ControllerPacketHandler(net, this);
        }

        NetState NetState { get { return nc.NetState; } }
        /// <summary>
        /// Chaining to the one-argument constructor registers the handlers before controller is
        /// set. The empty array lets readers see no requests instead of null before the first sync.
        /// </summary>
        public HeroController(GameController gc, NetController nc)
            : this(nc) {
            controller = gc;
            EmployResouceRequest = new EmployResouceRequest[0];
        }

        EntityModel Model { get { return controller.Model; } }

        HeroTeam Team { get { return controller.Model.HeroTeam; } }

        #region 刷新队伍加成

        /// <summary>
        /// 刷新武将加成属性
        /// </summary>
        public void RefreshTeamSpellProperty() {
            // Rebuilds the four team totals from the out-fight heroes only. The player hero adds
            // the spell of the first artifact in Use status. Every other hero adds its template
            // spell, the weapon advance bonus when its advance level is exactly 1, and its
            // combination spell at most once per combination id.
            Hero[] outfightHeros = Heros.Where(o => o.IsOutFight).ToArray();
            // The totals are accumulated with +=, so they must be zeroed first or each call would
            // add on top of the previous result.
            Team.ShanBi = 0;
            Team.XianGong = 0;
            Team.FangYu = 0;
            Team.WangZhe = 0;
            // Holds the combination ids already evaluated in this refresh, so heroes sharing one
            // combination do not add its spell twice.
            List<int> CombinationSpellIds = new List<int>();

            foreach (Hero hero in outfightHeros) {
                if (hero.IsPlayer) {
                    // If no artifact is in Use status, or it has no spell, the player hero adds
                    // nothing.
                    ArtifactStatus artifactStatus = Model.Artifact.Status.FirstOrDefault(o => o.Status == ArtifactStatusType.Use);
                    if (artifactStatus != null && artifactStatus.Spell != null) {
                        Team.ShanBi += artifactStatus.Spell.DodgeProp;
                        Team.XianGong += artifactStatus.Spell.FirstProp;
                        Team.FangYu += artifactStatus.Spell.DefenceProp;
                        Team.WangZhe += artifactStatus.Spell.KingProp;
                    }
                }
                else {
                    Adventure.Client.Logic.Entity.Template.Fight.Hero heroTemplate = Templates.GetHeroTemplate(hero.HeroTemplateId);
                    if (heroTemplate != null) {
                        var spell1 = Templates.GetSpellTemplate(heroTemplate.SpellId);
                        if (spell1 != null) {
                            Team.ShanBi += spell1.DodgeProp;
                            Team.XianGong += spell1.FirstProp;
                            Team.FangYu += spell1.DefenceProp;
                            Team.WangZhe += spell1.KingProp;
                        }
                        // 武器进阶至1后免费送的属性
                        if (hero.WeaponAdvanceLevel == 1) {
                            Adventure.Client.Logic.Entity.Template.Fight.Hero hero1 = Templates.GetHeroTemplate(hero.HeroTemplateId);
                            if (hero1 != null) {
                                Team.ShanBi += hero1.WeaponAdvance_ShanBi;
                                Team.XianGong += hero1.WeaponAdvance_XianGong;
                                Team.FangYu += hero1.WeaponAdvance_FangYu;
                                Team.WangZhe += hero1.WeaponAdvance_WangZhe;
                            }
                        }
                        // Combination ids of 0 or below mean the template has no combination.
                        if (heroTemplate.CombinationSpllId > 0) {
                            // An id is recorded whether or not its requirements were met, so each
                            // combination is checked once per refresh no matter how many members
                            // are out.
                            if (CombinationSpellIds.Contains(heroTemplate.CombinationSpllId)) {
                                continue;
                            }
                            bool report = true;
                            CombinationSpell combinationSpell = Templates.CombinationSpells.FirstOrDefault(o => o.Id == heroTemplate.CombinationSpllId);
                            if (combinationSpell == null) {
                                // An unknown combination id is not recorded, so later heroes with
                                // the same id repeat the lookup and also add nothing.
                                continue;
                            }
                            // HeroList and HeroNumList are paired by index. For example, HeroList
                            // [7, 9] with HeroNumList [1, 2] requires one out-fight hero of
                            // template 7 and two of template 9; the first shortfall cancels the
                            // bonus.
                            for (int i = 0; i < combinationSpell.HeroList.Count; i++) {
                                int checkHero = combinationSpell.HeroList[i];
                                int checkNum = combinationSpell.HeroNumList[i];
                                // trueHeroNum, taken from Count2 over the out-fight heroes for
                                // this template id, is the figure compared against the required
                                // number.
                                int trueHeroNum = outfightHeros.Count2(o => o.HeroTemplateId == checkHero);
                                if (trueHeroNum < checkNum) {
                                    report = false;
                                    break;
                                }
                            }

                            if (report) {
                                var spell = Templates.GetSpellTemplate(combinationSpell.SpellId);
                                if (spell != null) {
                                    Team.ShanBi += spell.DodgeProp;
                                    Team.XianGong += spell.FirstProp;
                                    Team.FangYu += spell.DefenceProp;
                                    Team.WangZhe += spell.KingProp;
                                }
                            }
                            CombinationSpellIds.Add(heroTemplate.CombinationSpllId);
                        }
                    }
                }
            }
        }
        #endregion

        #region 招募武将

        /// <summary>
        /// 武将招募需要类型和数量
        /// </summary>
        public EmployResouceRequest[] EmployResouceRequest { get; private set; }

        /// <summary>
        /// Pairs type[i] with cost[i], so cost must be at least as long as type. The free-hire
        /// countdown is turned into an absolute time so that it can be checked later without
        /// another sync.
        /// </summary>
        internal override void OnSyncEmployRequestResult(int[] type, int[] cost, int leftSecond, int nextFreeIngotEmployleftSec) {
            List<EmployResouceRequest> requests = new List<EmployResouceRequest>();
            for (int i = 0; i < type.Length; i++) {
                EmployResouceRequest employResouceRequest = new EmployResouceRequest() {
                    Type = (EmployType)type[i],
                    Cost = cost[i],
                };
                requests.Add(employResouceRequest);
            }
            // For example, a sync at server time T with 90 seconds left sets the next free hire to
            // T + 90s.
            NextFreeIngotEmployTime = OneServer.NowTime.AddSeconds(nextFreeIngotEmployleftSec);
            // The whole array is replaced, so entries from an earlier sync never survive.
            EmployResouceRequest = requests.ToArray();
            if (SyncEmployRequestEvent != null) {
                SyncEmployRequestEvent(this, new SyncEmployRequestEventArgs() {
                    ResouceRequest = EmployResouceRequest,
                    LeftSecond = leftSecond,
                    NextFreeIngotEmployleftSec = nextFreeIngotEmployleftSec,
                });
            }
        }

        public DateTime NextFreeIngotEmployTime { get; set; }

        public bool CanFreeIngotEmploy() {
            // This is a strict comparison, so the free hire becomes available only after the
            // stored instant, not at it.
            return OneServer.NowTime > NextFreeIngotEmployTime;
        }

        internal override void OnEmployResult(EmployResult result, int[] newHeroIds) {
            // Only heroes already in Heros are returned, so a new hero appears here only if a hero
            // sync added it before this result arrived; unknown ids are silently absent.
            Hero[] heros = this.Heros.Where(o => newHeroIds.Contains(o.HeroId)).ToArray();
            if (this.EmployResultEvent != null) {
                this.EmployResultEvent(this, new EmployResultEventArgs() {
                    Result = result,
                    NewHeros = heros.ToArray(),
                });
            }
        }
        // 解雇
        internal override void OnUnEmployResult(UnEmployResult result, int heroId) {
            // The local list changes only on success, but listeners are notified for every result.
            if (result == UnEmployResult.Success) {
                Hero remove = Heros.FirstOrDefault(o => o.HeroId == heroId);
                if (remove != null)
                    Heros.Remove(remove);
                // Renumbering closes the gap left by the removal: Index values 1, 2, 3 become 1, 2
                // after the second hero is removed.
                RefreshHeroIndex();
            }
            if (this.UnEmployResultEvent != null) {
                var args = new UnEmployResultEventArgs() {
                    Result = result,
                    HeroId = new List<int>()
                };
                args.HeroId.Add(heroId);
                UnEmployResultEvent(this, args);
            }
        }

        internal override void OnUnEmployManyHerosResult(UnEmployResult result, int[] successHeroIds) {
            // Every listed id is removed regardless of result; ids not found locally are skipped.
            foreach (int item in successHeroIds) {
                Hero remove = Heros.FirstOrDefault(o => o.HeroId == item);
                if (remove != null)
                    Heros.Remove(remove);
            }
            RefreshHeroIndex();
            if (this.ManyUnEmployResultEvent != null) {
                this.ManyUnEmployResultEvent(this, new UnEmployResultEventArgs() {
                    Result = result,
                    HeroId = new List<int>(successHeroIds),
                });
            }
            // Single-dismissal listeners also receive these ids, with a Success result.
            if (this.UnEmployResultEvent != null) {
                this.UnEmployResultEvent(this, new UnEmployResultEventArgs() {
                    Result = UnEmployResult.Success,
                    HeroId = new List<int>(successHeroIds),
                });
            }
        }
        #endregion

        #region 武将信息

        /// <summary>
        /// This is the live list owned by the model, so every change here is visible to all other
        /// users of the model.
        /// </summary>
        public List<Hero> Heros { get { return controller.Model.HeroTeam.Heros; } }

        /// <summary>
        /// Attaches each hero's template from its template id. A hero whose template is missing is
        /// logged and left without one, so code reading HeroTemplate must allow for that.
        /// </summary>
        void UpdateHeroTemplate(Hero[] hero) {
            foreach (Hero h in hero) {
                Adventure.Client.Logic.Entity.Template.Fight.Hero heroTemplate = Templates.GetHeroTemplate(h.HeroTemplateId);

                if (heroTemplate == null) {
                    Logs.Error(string.Format("hero {0} not find heroTemplate:{1}", h.Name, h.HeroTemplateId));
                    continue;
                }

                h.HeroTemplate = heroTemplate;
            }
        }

        /// <summary>
        /// Gives heroes 1-based Index values in list order; three heroes get 1, 2 and 3.
        /// </summary>
        void RefreshHeroIndex() {
            int i = 1;
            Heros.ForEach(o => o.Index = i++);
        }

        internal override void OnSyncHero(SyncHeroType type, Hero[] hero) {
            // First replaces the whole list, while Add appends.
            if (type == SyncHeroType.First) {
                Heros.Clear();
                UpdateHeroTemplate(hero);
                Heros.AddRange(hero);
            }
            if (type == SyncHeroType.Add) {
                UpdateHeroTemplate(hero);
                Heros.AddRange(hero);
            }
            List<Hero> levelUpHero = new List<Hero>();
            List<int> levelUpAdd = new List<int>();
            // Update merges into the existing hero objects, so references held elsewhere stay
            // valid. Incoming heroes with unknown ids are ignored, and fields not copied here,
            // such as IsOutFight, Quality, WeaponAdvanceLevel and HeroTemplateId, keep their local
            // values.
            if (type == SyncHeroType.Update) {
                foreach (Hero h in hero) {
                    Hero old = Heros.FirstOrDefault(o => o.HeroId == h.HeroId);

                    if (old != null) {
                        old.AwakeCount = h.AwakeCount;
                        old.Exp = h.Exp;
                        old.ItemHP = h.ItemHP;
                        // The snapshot is taken after ItemHP is copied but before LevelHP is
                        // replaced; the gain reported on level-up is the incoming hero's HP minus
                        // this snapshot.
                        int tempHP = old.HP;
                        old.LevelHP = h.LevelHP;
                        old.MaxExp = h.MaxExp;
                        old.WeaponLevel = h.WeaponLevel;
                        old.Name = h.Name;
                        if (h.Level > old.Level) {

                            old.Level = h.Level;
                            levelUpHero.Add(old);
                            // levelUpHero and levelUpAdd are filled together, so index i in one
                            // matches index i in the other.
                            levelUpAdd.Add(h.HP - tempHP);
                        }
                        else {
                            old.Level = h.Level;

                        }
                    }
                }
            }
            // Runs for every sync type, so Index always follows list order afterwards.
            RefreshHeroIndex();
            if (SyncHero != null) {
                SyncHero(this, new SyncHeroEventArgs() { SyncType = type, Heros = hero });
            }

            // 小贴士 武将升级提示
            for (int i = 0; i < levelUpHero.Count; i++) {
                // Level-up notices fire only after SyncHero listeners have run and the list has
                // been renumbered.
                controller.Player.FireHeroLevelUpEvnet(levelUpHero[i], levelUpAdd[i]);
            }
        }
        #endregion

        #region 打工与休息

        internal override void OnWorkResult(WorkResult result, int heroId) {
            // On success the hero is marked as out locally; for other results only the event
            // fires.
            if (result == WorkResult.Success) {
                Hero tmp = Heros.FirstOrDefault(o => o.HeroId == heroId);
                if (tmp != null)
                    tmp.IsOutFight = true;
            }
            if (WorkResultEvent != null) {
                WorkResultEvent(this, new WorkResultEventArgs() { Result = result, HeroId = heroId });
            }
        }

        internal override void OnRestResult(RestResult result, int heroId) {
            if (result == RestResult.Success) {
                Hero tmp = Heros.FirstOrDefault(o => o.HeroId == heroId);
                if (tmp != null)
                    tmp.IsOutFight = false;
            }
            if (RestResultEvent != null) {
                RestResultEvent(this, new RestResultEventArgs() { Result = result, HeroId = heroId });
            }
        }
        #endregion

        #region 觉醒
        /// <summary>
        /// No local state changes here; the result is only passed on to listeners.
        /// </summary>
        internal override void OnAwakeResult(AwakeResult result, int heroId, int addHp) {
            if (AwakeReturn != null) {
                AwakeReturn(this, new AwakeEventArgs() { Result = result, HeroId = heroId, AddHP = addHp });
            }
        }
        #endregion

        #region 武将升级
        /// <summary>
        /// Only passed on to listeners; the hero's fields change through a later hero sync, not
        /// here.
        /// </summary>
        internal override void OnUpgradeWeaponResult(UpgradeWeaponResult result, int heroId, int addHP) {
            if (UpgradeWeaponReturn != null) {
                UpgradeWeaponReturn(this, new UpgradeWeaponResultEventArgs() { Result = result, HeroId = heroId, AddHP = addHP });
            }
        }

        internal override void OnAdvanceWeaponResult(AdvanceWeaponResult result, int heroId, int advanceWeaponLv) {
            // On success the hero takes the advance level reported by the server, not a locally
            // incremented value.
            if (result == AdvanceWeaponResult.Success) {
                Hero tmp = Model.HeroTeam.Heros.FirstOrDefault(o => o.HeroId == heroId);
                if (tmp != null)
                    tmp.WeaponAdvanceLevel = advanceWeaponLv;
            }
            if (AdvanceWeaponReturn != null) {
                AdvanceWeaponReturn(this, new AdvanceWeaponResultEventArgs() { Result = result, HeroId = heroId });
            }
        }
        #endregion

        /// <summary>
        /// Handlers that change local state do so before raising their event, so listeners read the
        /// updated Heros.
        /// </summary>
        public event EventHandler<SyncEmployRequestEventArgs> SyncEmployRequestEvent;
        public event EventHandler<EmployResultEventArgs> EmployResultEvent;
        public event EventHandler<UnEmployResultEventArgs> UnEmployResultEvent;
        public event EventHandler<UnEmployResultEventArgs> ManyUnEmployResultEvent;
        public event EventHandler<WorkResultEventArgs> WorkResultEvent;
        public event EventHandler<RestResultEventArgs> RestResultEvent;
        public event EventHandler<SyncHeroEventArgs> SyncHero;
        public event EventHandler<AwakeEventArgs> AwakeReturn;
        public event EventHandler<UpgradeWeaponResultEventArgs> UpgradeWeaponReturn;
        public event EventHandler<AdvanceWeaponResultEventArgs> AdvanceWeaponReturn;

        #region 武将加血
        public event EventHandler<HeroAddHpEventArgs> HeroAddHp;
        internal override void OnHeroHpAdd(AddHpType type, int heroId, int addHp) {
            // An unknown hero id drops the message without raising an event. The hero's HP is not
            // changed here; the gain is only reported.
            Hero theHero = Model.HeroTeam.Heros.FirstOrDefault(o => o.HeroId == heroId);
            if (theHero == null)
                return;
            if (HeroAddHp != null)
                HeroAddHp(this, new HeroAddHpEventArgs() { Type = type, Hero = theHero, AddHP = addHp });

        }
        #endregion

        #region 武将排序
        /// <summary>
        /// 重建武将顺序
        /// </summary>
        /// <param name="type"></param>
        public void ReBuildIndex(RebuildType type) {
            // changed stays null for any type not listed below, and then nothing is reordered or
            // sent.
            List<Hero> changed = null;
            HeroTeam ht = Model.HeroTeam;
            switch (type) {
                case RebuildType.HP:
                    // HP, Level and Quality put the highest value first, while their Desc variants
                    // put the lowest first; WorkFist puts out-fight heroes first. LINQ ordering is
                    // stable, so ties keep their current order.
                    changed = ht.Heros.OrderByDescending(o => o.HP).ToList();
                    break;
                case RebuildType.HPDesc:
                    changed = ht.Heros.OrderBy(o => o.HP).ToList();
                    break;
                case RebuildType.Level:
                    changed = ht.Heros.OrderByDescending(o => o.Level).ToList();
                    break;
                case RebuildType.LevelDesc:
                    changed = ht.Heros.OrderBy(o => o.Level).ToList();
                    break;
                case RebuildType.Quality:
                    changed = ht.Heros.OrderByDescending(o => (int)o.Quality).ToList();
                    break;
                case RebuildType.QualityDesc:
                    changed = ht.Heros.OrderBy(o => (int)o.Quality).ToList();
                    break;
                case RebuildType.WorkFist:
                    changed = ht.Heros.OrderByDescending(o => o.IsOutFight ? 1 : 0).ToList();
                    break;
            }
            if (changed != null) {
                // The list is refilled in place rather than replaced, so the model keeps the same
                // list object.
                Model.HeroTeam.Heros.Clear();
                Model.HeroTeam.Heros.AddRange(changed);
                int[] heroIds = changed.Select(o => o.HeroId).ToArray();
                // The server is sent the full new order before local Index values are renumbered.
                ResetHeroIndex(heroIds);
                RefreshHeroIndex();
            }
        }

        public void SetHeroIndex(Hero hero, int newIndex) {
            // newIndex is a zero-based position in the list after removal, while Index is 1-based.
            // For example, moving the last of four heroes to 0 gives it Index 1.
            Model.HeroTeam.Heros.Remove(hero);
            Model.HeroTeam.Heros.Insert(newIndex, hero);
            int[] heroIds = Model.HeroTeam.Heros.Select(o => o.HeroId).ToArray();
            ResetHeroIndex(heroIds);
            RefreshHeroIndex();
        }
        #endregion

        #region 协议发送

        #region 武将打工
        /// <summary>
        /// 武将打工
        /// </summary>
        public void AllWork() {
            // Fills free work slots with resting heroes in list order. For example, with 3 heroes
            // out, MaxWorker 4 and a VIP bonus of 1, the first 2 resting heroes are requested.
            HeroTeam ht = Model.HeroTeam;
            int count = ht.CurrentOutHeroCount;
            var list = new List<int>();
            int i = 0;
            // The work limit is the team limit plus the worker bonus from the player's VIP level.
            int maxworker = ht.MaxWorker + controller.Model.Player.VipLevelTemplate.AddWorker;
            if (count < maxworker) {
                for (; i < ht.Heros.Count; i++) {
                    if (!ht.Heros[i].IsOutFight) {
                        list.Add(ht.Heros[i].HeroId);
                        count++;
                        if (count >= maxworker) {
                            break;
                        }
                    }
                }
            }
            // Nothing is sent when no slot is free or no hero is resting. The local IsOutFight
            // flags change only when work results come back.
            if (list.Count > 0) {
                SomeWork(list.ToArray());
            }
        }

        /// <summary>
        /// 武将全部休息
        /// </summary>
        public void AllRest() {
            HeroTeam ht = Model.HeroTeam;
            int i = 0;
            for (; i < ht.Heros.Count; i++) {
                if (ht.Heros[i].IsOutFight) {
                    i++;
                    break;
                }
            }
            var list = new List<int>();
            for (; i < ht.Heros.Count; i++) {
                if (ht.Heros[i].IsOutFight) {
                    list.Add(ht.Heros[i].HeroId);
                }
            }
            // A request is sent only if at least one hero was collected.
            if (list.Count > 0) {
                SomeRest(list.ToArray());
            }
        }
        #endregion

        #region 武将招募
        /// <summary>
        /// 招募武将
        /// </summary>
        /// <param name="type">招募类型</param>
        /// <param name="count">招募数量，1或者10</param>
        public void Employ(EmployType type, int count) {
            // Every request follows the same steps: acquire a writer for the message id, write
            // fields in the order the server reads them, send it, then release it. The type is
            // sent as one byte and count as an int; the count is not checked here.
            PacketWriter writer = PacketWriter.AcquireContent(1100);
            writer.Write((byte)type);
            writer.Write(count);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }


        /// <summary>
        /// 解雇活动打工的武将
        /// </summary>
        /// <param name="heroId"></param>
        public void UnEmploy(int heroId) {
            PacketWriter writer = PacketWriter.AcquireContent(1102);
            writer.Write(heroId);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        public void UnEmployManyHeros(int[] heroIds) {
            // The ids are sent as a count prefix followed by each id, the same shape as the
            // incoming id lists.
            PacketWriter writer = PacketWriter.AcquireContent(1121);
            writer.Write(heroIds.Length);
            for (int i = 0; i < heroIds.Length; i++) {
                writer.Write(heroIds[i]);
            }
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        public void SyncEmployRequest() {
            // The request has no body; the reply is handled by OnSyncEmployRequestResult.
            PacketWriter writer = PacketWriter.AcquireContent(1118);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }
        #endregion

        #region 武将排序
        /// <summary>
        /// Sends the complete hero order as ids. ReBuildIndex and SetHeroIndex call it after
        /// reordering the local list.
        /// </summary>
        public void ResetHeroIndex(int[] heroIds) {
            PacketWriter writer = PacketWriter.AcquireContent(1104);
            writer.Write(heroIds.Length);
            for (int i = 0; i < heroIds.Length; i++) {
                writer.Write(heroIds[i]);
            }
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }
        #endregion

        #region 武将打工与休息
        /// <summary>
        /// Sends a single hero id; the server's reply is handled by OnWorkResult, which sets
        /// IsOutFight on success.
        /// </summary>
        public void Work(int heroId) {
            PacketWriter writer = PacketWriter.AcquireContent(1106);
            writer.Write(heroId);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        public void SomeWork(int[] idList) {
            PacketWriter writer = PacketWriter.AcquireContent(1107);
            writer.Write(idList.Length);
            for (int i = 0; i < idList.Length; i++) {
                writer.Write(idList[i]);
            }
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// Sends a single hero id; the server's reply is handled by OnRestResult, which clears
        /// IsOutFight on success.
        /// </summary>
        public void Rest(int heroId) {
            PacketWriter writer = PacketWriter.AcquireContent(1108);
            writer.Write(heroId);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        public void SomeRest(int[] idList) {
            PacketWriter writer = PacketWriter.AcquireContent(1109);
            writer.Write(idList.Length);
            for (int i = 0; i < idList.Length; i++) {
                writer.Write(idList[i]);
            }
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        #endregion

        #region 觉醒
        public void Awake(int heroId) {
            PacketWriter writer = PacketWriter.AcquireContent(1114);
            writer.Write(heroId);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }
        #endregion

        #region 武将升级
        /// <summary>
        /// The hero id is followed by the ingot amount, both as ints.
        /// </summary>
        public void UpgradeWeapon(int heroId, int ingot) {
            PacketWriter writer = PacketWriter.AcquireContent(1116);
            writer.Write(heroId);
            writer.Write(ingot);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }
        /// <summary>
        /// Sends the current advance level. The reply, through OnAdvanceWeaponResult, sets the
        /// level the server reports.
        /// </summary>
        public void AdvanceWeapon(int heroId, int curAdvanceWeaponLv) {
            PacketWriter writer = PacketWriter.AcquireContent(1123);
            writer.Write(heroId);
            writer.Write(curAdvanceWeaponLv);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }
        #endregion

        #endregion

    }
}
