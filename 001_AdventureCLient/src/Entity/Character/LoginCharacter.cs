/*
 * Summary of a character shown at login: zone name and id, player name, icon, the HP value and the
 * last login time.
 */
using System;
using DogSE.Library.Time;

namespace Adventure.Client.Entity.Character
{
    public class LoginCharacter
    {
        public string GameZoneName { get; set; }

        public int ZoneId { get; set; }

        public string PlayerName { get; set; }

        public int IconId { get; set; }

        public int HP { get; set; }

        public DateTime LastLogin { get; set; }
    }
}
