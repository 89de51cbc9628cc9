/*
 * Data for the player's rift progress: PlayerGameRift points to the current RiftGameLevel, which
 * lists its RiftEvent entries with finished flags and HP. There are no constructors, so
 * CurrentRiftGameLevel and EventList stay null until assigned, and dates default to
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace Adventure.Client.Entity.Rift
{
    public class RiftGameLevel
    {
        public int Id { get; set; }
        public string GameLevelName { get; set; }
        public int RiftColorId { get; set; }
        public int SceneId { get; set; }
        public List<RiftEvent> EventList { get; set; }
    }
    public class RiftEvent
    {
        public int Id { get; set; }
        public int EventId { get; set; }
        public int RewardId { get; set; }
        public bool IsFinished { get; set; }
        public int Hp { get; set; }

    }
    public class PlayerGameRift
    {
        public int Id { get; set; }
        public RiftGameLevel CurrentRiftGameLevel { get; set; }
        public int AlreadyResetRiftNum { get; set; }
        public DateTime NextRefreshTime { get; set; }
    }
}
