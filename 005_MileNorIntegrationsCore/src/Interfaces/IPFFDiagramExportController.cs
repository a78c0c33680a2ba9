using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models;

namespace MileNor.Integrations.Core.Interfaces
{
    /// <summary>
    /// Controller for exporting LANTATRA diagrams.
    /// </summary>
    public interface IPFFDiagramExportController
    {
        /// <summary>
        /// Exports the active document's plays.
        /// </summary>
        /// <param name="columnSet">Column set with field labels.</param>
        void ExportActiveDocument(JALRITECColumnSet columnSet);

        /// <summary>
        /// Exports the active document's plays.
        /// </summary>
        /// <param name="context">Export context containing source paths and column set.</param>
        void ExportActiveDocument(DiagramExportContext context);
    }
}
