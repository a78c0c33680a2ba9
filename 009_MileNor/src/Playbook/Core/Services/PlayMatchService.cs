using System;
using System.Collections.Generic;
using System.Linq;
using MileNor.Core.Indexing;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.AI.Library;
using MileNor.Playbook.Core.Models;

namespace MileNor.Playbook.Core.Services
{
    /// <summary>
    /// Describes how one matching run went, for the caller to report.
    /// </summary>
    public sealed class PlayMatchRunInfo
    {
        /// <summary>True when the AI matcher (not just the fallback) actually ran.</summary>
        public bool UsedAI { get; set; }

        /// <summary>True when the local classic scan ran instead.</summary>
        public bool UsedLocalFallback { get; set; }

        /// <summary>True when the matcher ran in shadow mode (log-only, nothing applied to rows).</summary>
        public bool Shadow { get; set; }

        /// <summary>One short status line, if there is one.</summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// Settings for one matching query. The defaults are 15 candidates per row and "Excel" as the
    /// source.
    /// </summary>
    public sealed class PlayMatchQueryOptions
    {
        /// <summary>The library root folders (already resolved to absolute paths) — collected by the caller, not re-derived here.</summary>
        public IReadOnlyCollection<string> LibraryRootPaths { get; set; }

        /// <summary>Candidates kept per row.</summary>
        public int MaxCandidates { get; set; } = 15;

        /// <summary>Where the request came from ("Excel" = from the selected-file sheet matcher).</summary>
        public string Source { get; set; } = "Excel";
    }

    /// <summary>Everything the shared query takes as already-resolved values, so the matching itself stays pure and unit-testable.</summary>
    public sealed class PlayMatchServices
    {
        public IPlayLibraryIndexService Index { get; set; }

        public ILibraryAIService AI { get; set; }

        public bool HasAIExtension { get; set; }

        public IAddInLoggingService Log { get; set; }

        /// <summary>Resolves companion services from the registry; the index and AI services only when the
        /// AI extension is licensed. A missing service just means that aspect of play matching isn't available.</summary>
        public static PlayMatchServices FromRegistry()
        {
            var s = new PlayMatchServices();
            // Any failure while resolving is swallowed. The caller gets whatever services resolved
            // before the failure, and the rest stay null or false.
            try
            {
                if (ServiceRegistry.TryGet<IAddInLoggingService>(out var log)) s.Log = log;
                // HasAIExtension is true only when a licensing service resolves and reports the
                // PlayMatchingAI extension.
                s.HasAIExtension = ServiceRegistry.TryGet<ILicensingService>(out var lic)
                    && lic.HasExtension(MileNor.Core.Enums.ExtensionTypes.PlayMatchingAI);
                // Without the extension, Index and AI are never resolved and stay null, even if
                // those services are registered.
                if (s.HasAIExtension)
                {
                    if (ServiceRegistry.TryGet<IPlayLibraryIndexService>(out var index)) s.Index = index;
                    if (ServiceRegistry.TryGet<ILibraryAIService>(out var ai)) s.AI = ai;
                }
            }
            catch
            {
            }

            return s;
        }
    }
}
