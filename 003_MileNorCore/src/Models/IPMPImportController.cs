using MileNor.Core.PlayMakerPro;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Contract for the PlayMaker Pro import controller behind the PlayMaker Pro ribbon buttons:
    /// import a playbook file or a folder of them into play drawings, convert a playbook, and export
    /// the open playbook into a template.
    /// </summary>
    public interface IPMPImportController
    {
        void Import(string filename, PMPImportSettings settings);
        void ImportFolder(string folder, PMPImportSettings settings);
        void Convert(string filename, bool oval);
        void Export(string templateName, string exportPath, FillOptions fillOptions, bool flip);
    }
}
