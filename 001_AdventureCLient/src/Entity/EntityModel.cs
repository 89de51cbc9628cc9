/*
 * Gathers the client-side state of one player into a single object, and controllers such as
 * AchievementController reach player data through it. The constructor creates every sub-model up
 * front, so each property starts non-null. Most properties have private setters and keep the
 * instances made here. PlayerBarrageSet and InviteOutGameFriend have internal setters and can be
 * replaced from within the assembly. PlayerName is the only member with logic, a lazily cached
 * lookup.
 */
using System;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Arean;
using Adventure.Client.Entity.BarrageChat;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.FS;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Mining;
using Adventure.Client.Entity.Notice;
using Adventure.Client.Entity.Rift;
using Adventure.Client.Entity.Temples;

namespace Adventure.Client.Entity
{
    public class EntityModel
    {
        #region Constructor

        public EntityModel()
        {
            Player = new Player();
            Bag = new Bag();
            Res = new Character.Res();
            HeroTeam = new HeroTeam();
            PlayerGameLevel = new PlayerGameLevel();
            Arena = new PlayerArena();
            Artifact = new Artifact();
            MiningMap = new MiningMap();
            Temple = new Temple();
            SignIn = new SignIn();
            PlayerBarrageSet = new PlayerBarrageSet();
            FSPlayer = new FSPlayer();
            ServerNews = new System.Collections.Generic.List<PlayerServerNews>();
            PlayerGameRift = new PlayerGameRift();
            InviteOutGameFriend = new PlayerInviteOutGameFriend();
        }

        #endregion
        /// <summary>
        /// Backing cache for PlayerName; null means not yet resolved.
        /// </summary>
        private String name = null;

        public string PlayerName
        {
            get
            {
                // Only a found hero fills the cache. When no hero has IsPlayer set, an empty
                // string is returned and the lookup is retried on the next read. Once the name is
                // cached, later renames of that hero are not seen unless the setter is used, and
                // setting null forces a fresh lookup.
                if (name == null) {
                    var player = HeroTeam.Heros.FirstOrDefault(o => o.IsPlayer);
                    if (player != null)
                        name = player.Name;
                    else
                        return String.Empty;
                }
                return name;
            }
            set { name = value; }
        }

        #region Entity
        public Player Player { get; private set; }
        public HeroTeam HeroTeam { get; private set; }
        public Bag Bag { get; private set; }
        public Character.Res Res { get; private set; }
        public PlayerGameLevel PlayerGameLevel { get; private set; }
        public PlayerGameRift PlayerGameRift { get; private set; }
        public PlayerArena Arena { get; private set; }
        public Artifact Artifact { get; private set; }
        public MiningMap MiningMap { get; private set; }
        public Temple Temple { get; private set; }
        public SignIn SignIn { get; private set; }
        public PlayerBarrageSet PlayerBarrageSet { get; internal set; }
        public FSPlayer FSPlayer { get; private set; }
        public System.Collections.Generic.List<PlayerServerNews> ServerNews { get; private set; }

        public PlayerInviteOutGameFriend InviteOutGameFriend { get; internal set; }
        #endregion

    }
}
