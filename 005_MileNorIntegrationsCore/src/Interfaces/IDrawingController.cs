using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Models;
using MileNor.Integrations.Core.Models.LANTATRA;
using System;
using System.Collections.Generic;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;
using ConfigurationOverride = MileNor.Core.LANTATRA.ConfigurationOverride;

namespace MileNor.Integrations.Core.Interfaces
{
    /// <summary>
    /// Provides methods for drawing and updating diagram files in the active document.
    /// </summary>
    public interface IDrawingController
    {
        /// <summary>
        /// Returns a string for the created diagram. JALRITECColumnSet.AutoNames supplies the naming
        /// values.
        /// </summary>
        string Create(PlayCardSvg playCard, PlayDiagramSettings settings, ConfigurationOverride configuration,
            JALRITECColumnSet.AutoNames names);

        /// <summary>
        /// Wraps the placement of multiple diagrams in a single document-level batch
        /// so any expensive per-operation prep (e.g. layer creation on Visio) is paid
        /// once. Other hosts fall back to a no-op.
        /// </summary>
        IDisposable BeginDrawingBatch();

        bool HasActiveDocument { get; }
        string ActiveDocumentName { get; }

        /// <summary>
        /// GetActiveDocumentPlays and the TryAdd methods need an open document; check
        /// HasActiveDocument first.
        /// </summary>
        List<ActivePlayDiagram> GetActiveDocumentPlays();
        bool TryCreateActiveDocument();
        /// <summary>
        /// Returns false when the file could not be placed.
        /// </summary>
        bool TryAddToActiveDocument(string filePath, PlayCardSvg playCard, PlayDiagramSettings settings, JALRITECColumnSet.AutoNames names);
        bool TryAddFileToActiveDocument(string filePath, PlayDiagramSettings settings, string name);
    }
}
