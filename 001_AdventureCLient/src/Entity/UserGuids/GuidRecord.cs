/*
 * Pairs a UserGuidTypes value with its TriggerCount, as plain data.
 */
namespace Adventure.Client.Entity.UserGuids
{
    public class GuidRecord
    {
        public UserGuidTypes GuidType { get; set; }
        public int TriggerCount { get; set; }
    }
}
