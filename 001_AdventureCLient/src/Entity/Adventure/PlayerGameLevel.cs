/*
 * Holds a player's adventure progress: PlayerGameLevel owns a list of GameLevel entries, each with
 * unlock and new flags, event statuses and box progress, plus the current level id, refresh time
 * and a speed-adventure counter.
 */
using System;
using System.Collections.Generic;

namespace Adventure.Client.Entity.Adventure
{
    public class GameLevel
    {
        public int GameLevelId { get; set; }

        public AdventureEventStatus[] CompleteEvent { get; set; }

        public int EventProgress { get; set; }

        public int GameBoxProgress { get; set; }

        public int BoxCount { get; set; }

        public bool IsUnlock { get; set; }

        public bool IsNew { get; set; }
    }

    public class PlayerGameLevel
    {
        public PlayerGameLevel()
        {
            // Starts with an empty list so levels can be added without a null check.
            GameLevels = new List<GameLevel>();
        }

        public int Id { get; set; }

        public List<GameLevel> GameLevels { get; set; }

        public int CurrentGameLevelId { get; set; }

        public DateTime LastRefreshTime { get; set; }

        public int SpeedAdventureCont { get; set; }
    }
}
