/*
 * Builds the client's full controller graph around one shared EntityModel and one shared
 * NetController. The net controller is created first and its Tag points back at this object. Each
 * feature controller is then built with that Net and, in most cases, with this GameController,
 * through which it reads Model later. Feature constructors register their packet handlers on Net
 * (as the TradeTask and TradeTroop controllers show), so Net must exist before any of them. The
 * finalizer only logs a warning when the instance is collected.
 */
namespace Adventure.Client.Logic.Controller
{
    using DogSE.Library.Log;
    using System;
    public class GameController
    {
        /// <summary>
        /// Runs only when the garbage collector finalizes this object, so the warning marks when
        /// the whole graph became unreachable.
        /// </summary>
        ~GameController()
        {
            Logs.Warn("gamecontroller is release.");
        }

		/// <summary>
		/// Static and read-only, so every instance shares one value, which is parsed once from the
		/// four-part string.
		/// </summary>
		public static readonly Version Version = new Version("1.0.54.48");
		
        /// <summary>
        /// GameRift and TradeTroop have public setters, unlike the controllers below, so outside
        /// code can replace them after construction.
        /// </summary>
        public Rift.RiftController GameRift { get; set; }

        public TradeTroop.TradeTroopController TradeTroop { get; set; }
		public DogSE.Client.Core.NetController Net { get; set; }
		
        public Login.LoginController Login { get; private set; }
        public Player.PlayerController Player { get; private set; }
        public Hero.HeroController Hero { get; private set; }
        public Bag.BagController Bag { get; private set; }
        public Adventure_c.Adventure_cController Adventure { get; private set; }
        public Temple.TempleController Temple { get; private set; }
        public GameSystem.GameSystemController System { get; private set; }
        public Fight.FightController Fight { get; private set; }
        public Rewards.RewardsController Rewards { get; private set; }
        public Arena.ArenaController Arena { get; private set; }
        public Artifact.ArtifactController Artifact { get; private set; }
        public MiningMap.MiningMapController MiningMap { get; private set; }
        public Achievement.AchievementController Achievement { get; private set; }
        public GameActive.GameActiveController GameActive { get; private set; }
        public GameStore.GameStoreController GameStore { get; private set; }
        public TradeTask.TradeTaskController TradeTask { get; private set; }
        public PlayerOrder.PlayerOrderController PlayerOrder { get; private set; }
        public Announcement.AnnouncementController Announcement { get; private set; }
        public BarrageChat.BarrageChatController BarrageChat { get; private set; }
        public Recharge.RechargeController Recharge { get; private set; }
        public Friend.FriendController Friend { get; private set; }
        public FS.FSController FS { get; private set; }

        /// <summary>
        /// Shared client state; controllers that were given this GameController read it through
        /// controller.Model at each access rather than caching it.
        /// </summary>
        public Adventure.Client.Entity.EntityModel Model { get; private set; }

        public GameController()
        {
          
            // Model is assigned before any controller exists, so it is non-null whenever a
            // registered packet handler later touches it.
            Model = new Client.Entity.EntityModel();
            // Net has to exist before any feature controller, because each constructor registers
            // its reply handlers on Net's packet handler table.
            Net =new DogSE.Client.Core.NetController();
		    Net.Tag = this;
            Login = new Login.LoginController(this, Net);
            Player = new Player.PlayerController(this, Net);
            Hero = new Hero.HeroController(this, Net);
            Artifact = new Artifact.ArtifactController(this, Net);
            Adventure = new Adventure_c.Adventure_cController(this, Net);
            // System and Rewards receive only Net, so they have no route to Model through this
            // object.
            System = new GameSystem.GameSystemController(Net);
            Bag = new Bag.BagController(this, Net);
            Temple = new Temple.TempleController(this, Net);
            Rewards = new Rewards.RewardsController(Net);
            Fight = new Fight.FightController(this, Net);
            Arena = new Arena.ArenaController(this, Net);
            MiningMap = new MiningMap.MiningMapController(this, Net);
            Achievement = new Achievement.AchievementController(this, Net);
            GameActive = new GameActive.GameActiveController(this, Net);
            GameStore = new GameStore.GameStoreController(this, Net);
            TradeTask = new TradeTask.TradeTaskController(this, Net);
            PlayerOrder = new PlayerOrder.PlayerOrderController(this, Net);
            Announcement = new Announcement.AnnouncementController(this, Net);
            BarrageChat = new BarrageChat.BarrageChatController(this, Net);
            Recharge = new Recharge.RechargeController(this, Net);
            Friend = new Friend.FriendController(this, Net);
            FS = new FS.FSController(this, Net);
            // The TradeTroop constructor chains to its net-only constructor first, which registers
            // handlers for packets 3002, 3003, 3005, 3007 and 3008, and only then stores this
            // controller.
            TradeTroop = new TradeTroop.TradeTroopController(this, Net);
            GameRift = new Rift.RiftController(this, Net);
        }
    }
}
