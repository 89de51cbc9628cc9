/*
 * Reads a named template file and returns its content as one string.
 */
namespace Adventure.Client.Entity.Template
{
    public interface ITemplateResource
    {
        string ReadFromFile(string fileName);
    }
}
