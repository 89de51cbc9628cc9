// Stand-in for the game's server: the in-memory state of one account (login, player, resources).
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// One account and its character. Partial: each feature file adds the state it needs.
    /// </summary>
    public partial class Account
    {
        /// <summary>Account name (password login) or platform uid (token login).</summary>
        public string Name { get; set; }
        public string Password { get; set; }

        public int PlayerId { get; set; }
        public string PlayerName { get; set; }
        public bool HasCharacter { get { return PlayerName != null; } }
        public int GameZoneId { get; set; } = 1;
        public int PlatformType { get; set; }
        public int VipLevel { get; set; }
        public int TotalRechargeIngot { get; set; }
        public DateTime LastLogin { get; set; }

        /// <summary>The connection the character is playing on, or null.</summary>
        public Session Session { get; set; }

        /// <summary>Sends to the account's connection when it is online.</summary>
        public void Send(ushort id, Action<DogSE.Client.Core.Net.PacketWriter> write)
        {
            var s = Session;
            if (s != null)
                s.Send(id, write);
        }
    }

    /// <summary>
    /// All accounts of the server, by account name, login token and player.
    /// </summary>
    public class Accounts
    {
        readonly Dictionary<string, Account> byName = new Dictionary<string, Account>();
        readonly Dictionary<string, Account> byToken = new Dictionary<string, Account>();
        int nextPlayerId = 10000;

        public IEnumerable<Account> All { get { return byName.Values; } }

        /// <summary>Finds or creates the account with this name.</summary>
        public Account GetOrAdd(string name)
        {
            lock (byName)
            {
                Account a;
                if (!byName.TryGetValue(name, out a))
                    byName[name] = a = new Account { Name = name, PlayerId = ++nextPlayerId };
                return a;
            }
        }

        public Account Find(string name)
        {
            lock (byName)
            {
                Account a;
                return byName.TryGetValue(name, out a) ? a : null;
            }
        }

        /// <summary>Issues a login token for the account (the login web service hands it out).</summary>
        public string IssueToken(Account account)
        {
            var token = Guid.NewGuid().ToString("N");
            lock (byName)
                byToken[token] = account;
            return token;
        }

        public Account FindByToken(string token)
        {
            lock (byName)
            {
                Account a;
                return token != null && byToken.TryGetValue(token, out a) ? a : null;
            }
        }

        public Account FindByPlayer(int playerId)
        {
            lock (byName)
                foreach (var a in byName.Values)
                    if (a.PlayerId == playerId)
                        return a;
            return null;
        }

        public bool NameTaken(string playerName)
        {
            lock (byName)
                foreach (var a in byName.Values)
                    if (string.Equals(a.PlayerName, playerName, StringComparison.OrdinalIgnoreCase))
                        return true;
            return false;
        }
    }
}
