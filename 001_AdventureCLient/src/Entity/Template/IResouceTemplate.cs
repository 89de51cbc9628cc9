/*
 * Contract for a resource template with an id, name, description and icon id.
 */
namespace Adventure.Client.Entity.Template
{
    public interface IResouceTemplate
    {
        int Id { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        int IconId { get; set; }
    }
}
