using System.Collections.Generic;
using System.IO;
using MileNor.Core.GoArmyEdge;
using MileNor.Core.Helpers;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using Newtonsoft.Json;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Base of the older line's Go Army Edge import (VisioGAEImportController, PowerPointGAEImportController):
    /// reads the exported playbook file and has the host draw each of its plays as a drawing file.
    /// Written from its subclasses and callers; no file of the project held it.
    /// </summary>
    public abstract class GAEImportController : IGAEImportController
    {
        protected string hostType;

        protected abstract IPlayCard CreatePlayCard(Play play, StandardFieldTypes fieldType, ImportOptions options);

        protected abstract WindowWrapper GetWindowWrapper();

        /// <summary>
        /// Every play of the file becomes one drawing; the field comes from the file's settings.
        /// </summary>
        public void ImportPlays(string filename, ImportOptions options)
        {
            var playbook = JsonConvert.DeserializeObject<PlayBook>(File.ReadAllText(filename));
            var fieldType = PlayBook.GetFieldType(playbook);
            var files = new List<string>();
            foreach (var play in playbook?.Plays ?? new List<Play>())
            {
                var card = CreatePlayCard(play, fieldType, options);
                files.Add(card.CreateDrawing(options.OverwriteFile, play.Name));
            }
            MessageHandler.HandleInformation(hostType, $"Imported {files.Count} plays from {Path.GetFileName(filename)}.", false);
        }
    }
}
