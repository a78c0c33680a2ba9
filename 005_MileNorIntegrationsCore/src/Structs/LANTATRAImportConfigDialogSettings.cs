/*
 * File-dialog filter and default extension for .jalritec.zip files; the extension string has no
 * leading dot.
 */
namespace MileNor.Integrations.Core.Structs
{
    internal struct LANTATRAImportConfigDialogSettings
    {
        public const string LANTATRASettingsFilter = "All Files|*.*|JALRITEC Files|*.jalritec.zip";

        public const string DefaultLANTATRASettingsExt = "jalritec.zip";
    }
}
