/*
 * Internal file-dialog filter, given as label and pattern pairs, and the default extension for
 * .jalritec.lantatra settings files.
 */
namespace MileNor.Integrations.Core.Structs
{
    struct CatapultLANTATRASettingsDialogSettings
    {
        public const string SettingsFilter = "All Files|*.*|JALRITEC LANTATRA Settings Files|*.jalritec.lantatra";

        public const string DefaultSettingsExt = "jalritec.lantatra";
    }
}
