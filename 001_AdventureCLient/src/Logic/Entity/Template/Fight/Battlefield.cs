/*
 * Battlefield template: an id, an HP value and the NPC ids it holds.
 */
using DogSE.Library.Serialize;

namespace Adventure.Client.Logic.Entity.Template.Fight
{
    /// <summary>
    /// 战场
    /// </summary>
    public class Battlefield
    {
        public int Id { get; set; }
        public int HP { get; set; }
        public int[] NpcIds { get; set; }
    }
}
