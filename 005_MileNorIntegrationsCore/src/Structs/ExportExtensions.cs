/*
 * Internal file extensions for GAE (.json) and PGP (.jalritec2pgp) exports.
 */
namespace MileNor.Integrations.Core.Structs
{
    struct ExportExtensions
    {
        public const string GAEExportExtension = ".json";

        public const string PGPExportExtension = ".jalritec2pgp";
    }
}
