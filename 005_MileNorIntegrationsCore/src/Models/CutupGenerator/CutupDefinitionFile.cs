/*
 * Bundles one cutup definition with its column set and partner name, and saves or loads that
 * bundle as a single JSON file using System.Text.Json. ToFile builds the bundle and writes it, and
 * FromFile reads it back. RenameColumnSet keeps the definition's column set name matching the
 * column set's own name.
 */
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Text.Json;
using System.Text.Json.Serialization;
using MileNor.Core.Models.Settings;

namespace MileNor.Integrations.Core.Models.CutupGenerator
{
    public class CutupDefinitionFile
    {
        public CutupDefinition Definition { get; set; }
        public JALRITECColumnSet ColumnSet { get; set; }
        public string Partner { get; set; }

        public void RenameColumnSet(string newName)
        {
            // The comparison must run before the rename. If the definition named column set "A"
            // and this column set is "A", both become the new name. A definition naming "B" keeps
            // "B". Throws if Definition or ColumnSet is null.
            if (this.Definition.ColumnSetName == this.ColumnSet.Name)
            {
                this.Definition.ColumnSetName = newName;
            }

            this.ColumnSet.Name = newName;
        }

        public static CutupDefinitionFile FromFile(string fileName)
        {
            var json = File.ReadAllText(fileName);
            // Returns null if the file holds the JSON literal null. Missing or unreadable files
            // throw from File.ReadAllText.
            var result = JsonSerializer.Deserialize<CutupDefinitionFile>(json);
            return result;
        }

        public static void ToFile(string fileName, string partner, CutupDefinition definition, JALRITECColumnSet columnSet)
        {
            var definitionFile = new CutupDefinitionFile()
            {
                Definition = definition,
                ColumnSet = columnSet,
                Partner = partner
            };
            var json = JsonSerializer.Serialize(definitionFile);
            File.WriteAllText(fileName, json);
        }
    }
}
