/*
 * Rift event kinds; XmlEnum maps every member to its digit, so XML holds the text "0" to "4"
 * rather than member names.
 */
using System.Xml.Serialization;

namespace Adventure.Client.Entity.Template
{
    public enum GameRiftEventType
    {
        [XmlEnum("0")]
        None = 0,
        [XmlEnum("1")]
        Fight = 1,
        [XmlEnum("2")]
        Item = 2,
        [XmlEnum("3")]
        Res = 3,
        [XmlEnum("4")]
        NpcTalk = 4,
    }
}
