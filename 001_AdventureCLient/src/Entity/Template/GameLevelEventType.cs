/*
 * Game level event kinds mapped to digit text in XML; HeroDescription has no XmlEnum, so
 * XmlSerializer writes and reads it by its member name.
 */
using System.Xml.Serialization;

namespace Adventure.Client.Entity.Template
{
    public enum GameLevelEventType
    {
        [XmlEnum("0")]
        None = 0,
        [XmlEnum("1")]
        Fight = 1,
        [XmlEnum("2")]
        Item = 2,
        [XmlEnum("3")]
        Res = 3,
        HeroDescription = 4,
    }
}
