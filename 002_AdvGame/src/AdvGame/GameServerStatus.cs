/*
 * Parses the login service's XML answer into a GameServerStatus. The root's attributes fill its
 * fields, and each GameServer child element becomes one GameServer entry. Attributes that are
 * missing on the root come back as null, while missing required server attributes make parsing
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace AdvGame
{
    /// <summary>
    /// The login web service's answer: the login token and the game servers, or an Error.
    /// </summary>
    public class GameServerStatus
    {
        public string Error { get; set; }
        public string LoginTakon { get; set; }
        public string Notice { get; set; }
        public string NickName { get; set; }
        public string Version { get; set; }
        public string PlatformAccountId { get; set; }
        public List<GameServer> GameServers { get; set; }

        /// <summary>
        /// Reads &lt;GameServerStatus Error=".." LoginTakon=".." ..&gt; with &lt;GameServer .. /&gt; children.
        /// </summary>
        public static GameServerStatus FromXmlString(string xml)
        {
            // XElement.Parse throws XmlException on malformed XML.
            XElement root = XElement.Parse(xml);
            GameServerStatus status = new GameServerStatus
            {
                Error = (string)root.Attribute("Error"),
                LoginTakon = (string)root.Attribute("LoginTakon"),
                Notice = (string)root.Attribute("Notice"),
                NickName = (string)root.Attribute("NickName"),
                Version = (string)root.Attribute("Version"),
                PlatformAccountId = (string)root.Attribute("PlatformAccountId"),
                GameServers = new List<GameServer>()
            };
            // Only direct children named GameServer are read. With none, GameServers is an empty
            // list, never null.
            foreach (XElement e in root.Elements("GameServer"))
            {
                status.GameServers.Add(new GameServer
                {
                    Name = (string)e.Attribute("Name"),
                    Host = (string)e.Attribute("Host"),
                    Port = (int)e.Attribute("Port"),
                    GameZoneId = (int)e.Attribute("GameZoneId"),
                    Status = (ServerStatus)Enum.Parse(typeof(ServerStatus), (string)e.Attribute("Status")),
                    Recommend = (bool?)e.Attribute("Recommend") ?? false,
                    CharacterName = (string)e.Attribute("CharacterName")
                });
            }
            return status;
        }
    }

    /// <summary>
    /// One game server of the list.
    /// </summary>
    public class GameServer
    {
        public string Name { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public int GameZoneId { get; set; }
        public ServerStatus Status { get; set; }
        public bool Recommend { get; set; }
        public string CharacterName { get; set; }
    }
}
