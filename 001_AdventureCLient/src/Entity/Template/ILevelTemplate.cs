/*
 * Contract for level template data: four layer ids, a list of hero icon ids, and two background
 * colors held as strings.
 */
using System.Collections.Generic;

namespace Adventure.Client.Entity.Template
{
    public interface ILevelTemplate
    {
        int Layer1 { get; set; }

        int Layer2 { get; set; }

        int Layer3 { get; set; }

        int Layer4 { get; set; }

        List<int> HeroIconId { get; set; }

        string BackgroundTopColor { get; set; }

        string BackgroundButtonColor { get; set; }
    }
}
