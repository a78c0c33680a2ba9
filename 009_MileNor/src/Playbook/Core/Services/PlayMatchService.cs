using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MileNor.Playbook.Core.Helpers;
using MileNor.Core;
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
                // AI Playbook (AIPB) extension.
                s.HasAIExtension = ServiceRegistry.TryGet<ILicensingService>(out var lic)
                    && lic.HasExtension(MileNor.Core.Enums.ExtensionTypes.AIPB);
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

    /// <summary>
    /// The shared matching run: the local match of every distinct play name, published group by
    /// group, then (with the AI extension) one AI request whose decisions replace the local ones.
    /// </summary>
    public static partial class PlayMatchService
    {
        /// <summary>
        /// Matches the rows (manual rows are left alone) against the library index. Work is done on
        /// copies of the rows; applyRows runs each result copy-back (on the UI thread, for example)
        /// and onPublished is called in it with the rows just updated.
        /// </summary>
        public static async Task<PlayMatchRunInfo> MatchAsync(
            IList<PlayMatchRow>           rows,
            PlayMatchQueryOptions         options,
            IProgress<string>             progress,
            CancellationToken             ct,
            Action<Action>                applyRows,
            Action<IList<PlayMatchRow>>   onPublished,
            PlayMatchServices             services)
        {
            var info = new PlayMatchRunInfo();
            options = options ?? new PlayMatchQueryOptions();
            services = services ?? new PlayMatchServices();
            applyRows = applyRows ?? (a => a());
            var index = services.Index;
            var log = services.Log;

            if (index == null)
            {
                info.Message = NoIndexMessage;
                return info;
            }

            var shownRows = new Dictionary<PlayMatchRow, PlayMatchRow>();
            foreach (var row in rows ?? new List<PlayMatchRow>())
            {
                if (row == null || row.IsManual) continue;
                shownRows[CopyInputs(row)] = row;
            }

            void Publish(IEnumerable<PlayMatchRow> copies)
            {
                var pairs = copies.Select(c => new KeyValuePair<PlayMatchRow, PlayMatchRow>(c, shownRows[c])).ToList();
                applyRows(() =>
                {
                    foreach (var pair in pairs) CopyResult(pair.Key, pair.Value);
                    onPublished?.Invoke(pairs.Select(p => p.Value).ToList());
                });
            }

            try
            {
                await EnsureIndexAsync(index, progress, ct, log).ConfigureAwait(false);

                var groups = PlayMatchMapping.Group(shownRows.Keys);
                foreach (var group in groups)
                {
                    ct.ThrowIfCancellationRequested();
                    ChooseVariant(group.Lead, index, options);
                    LocalPlayMatcher.Decide(group.Lead);
                    PlayMatchMapping.CopyLeadResult(group);
                    Publish(group.Rows);
                }

                // Rows whose text has nothing to match on belong to no group; they publish as no match.
                Publish(shownRows.Keys.Where(c => !groups.Any(g => g.Rows.Contains(c))));

                info.UsedLocalFallback = true;
                if (!services.HasAIExtension)
                {
                    info.Message = NoExtensionMessage;
                }
                else if (services.AI == null || !services.AI.IsAvailable)
                {
                    info.Message = FallbackMessage;
                }
                else
                {
                    var batch = PlayMatchMapping.BuildRequest(groups, index.ToLibraryFile, options.Source);
                    if (batch.Request.Queries.Count == 0)
                    {
                        info.Message = LocalMessage;
                    }
                    else
                    {
                        LibraryMatchResponse response = null;
                        try
                        {
                            response = await services.AI.MatchAsync(batch.Request, ct).ConfigureAwait(false);
                        }
                        catch (OperationCanceledException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            LogError(log, "AI play matching failed", ex);
                        }

                        var applied = PlayMatchMapping.ApplyResponse(batch, response);
                        if (applied.Failed)
                        {
                            info.Message = IsCoachSentence(response?.Error) ? response.Error : FallbackMessage;
                        }
                        else if (applied.Shadow)
                        {
                            info.Shadow = true;
                            LogShadow(log, applied.ShadowLines);
                            info.Message = ShadowMessage;
                        }
                        else
                        {
                            info.UsedAI = true;
                            info.UsedLocalFallback = applied.Unavailable > 0 || applied.KeptLocal > 0;
                            info.Message = applied.Unavailable > 0 ? PartlyMatchedByAIMessage
                                : applied.KeptLocal > 0 ? KeptLocalMessage
                                : MatchedByAIMessage;
                            foreach (var group in batch.Groups.Where(g => g.QueryId != null))
                                Publish(group.Rows);
                        }
                    }
                }

                if (shownRows.Count > 0 && shownRows.Keys.All(c => string.IsNullOrEmpty(c.ChosenPath)))
                    info.Message = NoPlaysMatchedMessage;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogError(log, "Play matching failed", ex);
                info.Message = MatchFailedMessage;
            }

            return info;
        }
    }
}
