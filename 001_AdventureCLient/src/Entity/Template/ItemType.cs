/*
 * Whether an item is fixed or random; Fix is the default value 0.
 */
namespace Adventure.Client.Entity.Template
{
    public enum ItemType
    {
        Fix = 0,
        Random = 1,
    }
}
