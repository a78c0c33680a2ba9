/*
 * Holds the selected block type id, defaulting to "1", the first entry of BlockType.BlockTypes.
 * Save passes to the registry's default settings service.
 */
using MileNor.Core;
using MileNor.Integrations.Core.Services;
using MileNor.Playbook.Core.Services;
using System.Runtime.CompilerServices;

namespace MileNor.Integrations.Core.Models.GoRout
{
    public class GoRoutSettings
    {
        public string SelectedBlockType { get; set; } = "1"; // block type "1" is offensive practice plays

        public void Save()
        {
            ServiceRegistry.SettingsService.Default.Save();
        }
    }
}
