/*
 * Supplies template data by loading a named file as text from the resources/data/configData/
 * folder through FContent.
 */
using AdvGame.FScene.Content;
using Adventure.Client.Entity.Template;

namespace AdvGame.Utils
{
    public class TemplateResourceReader : ITemplateResource
    {
	    public string ReadFromFile(string fileName)
	    {
	        return FContent.LoadText("resources/data/configData/" + fileName); 
	    }
    }
}
