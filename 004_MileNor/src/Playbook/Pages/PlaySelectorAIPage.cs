/*
 * Runs a WinForms page that searches a play index as the user types and lets the results be added
 * to the current document. Query edits pass through a 300 ms timer into RunSearchAsync, which
 * shows the index's own hits at once, then asks the AI library service and hands its answer to
 * ApplyServerResponse on the UI thread. Both paths end in ApplyRankingAndFilters, which merges the
 * ranking, the filter chips and the local hits into the list through Populate. Search state lives
 * in page fields that each new search resets, and generation counters let late server or explain
 * answers be ignored. The status label text also serves as state that later steps compare against,
 * and index events retry a search that waited for the index.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MileNor.Core;
using MileNor.Core.Controls;
using MileNor.Core.Enums;
using MileNor.Core.Helpers;
using MileNor.Core.Indexing;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.AI.Library;
using MileNor.Core.Models.Settings;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Forms;
using MileNor.Playbook.Interfaces;
using MileNor.Playbook.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MileNor.Playbook.Pages {
    /// <summary>
    /// The AI Search page: type a play query, local results show at once,
    /// the server ranks them when it answers, and explain describes the
    /// results shown.
    /// </summary>
    public class PlaySelectorAIPage : MultiViewPage
    {
        /// <summary>
        /// These texts are also compared against lblSearchStatus.Text in OnIndexStateChanged and
        /// ApplyRankingAndFilters, so the label doubles as page state and must be set through these
        /// constants.
        /// </summary>
        private const string LocalStatus = "Local results";
        private const string RankedStatus = "Ranked by AI";
        private const string OfflineStatus = "AI search unavailable, showing local results";
        private const string NotLicensedStatus = "AI search is not enabled for this license";
        private const string IndexBuildingStatus = "Index is building…";
        private const string NoMatchStatus = "No plays in the library match this search";
        private const string IndexFailedStatus = "The play index could not be built";
        private const string SearchFailedStatus = "Search failed, see the log";
        /// <summary>
        /// Height of the explain row at 96 DPI; ShowExplain scales it by the control's DeviceDpi.
        /// </summary>
        private const float ExplainRowHeight = 96f;

        private readonly MultiViewControl _multiViewControl;
        /// <summary>
        /// Restarted on every edit, so a search starts only after 300 ms without typing; it is
        /// created inside components, so Dispose releases it.
        /// </summary>
        private readonly System.Windows.Forms.Timer _debounce;

        /// <summary>
        /// Services are looked up again on each ViewActivated; _index, _ai and _chat may stay null
        /// when the registry lacks them, and each use checks for that.
        /// </summary>
        private IPlaybookController _controller;
        private IPlayLibraryIndexService _index;
        private ILibraryAIService _ai;
        private IAIModelAPIService _chat;
        /// <summary>
        /// Keeps StateChanged from being subscribed twice when the page is activated repeatedly.
        /// </summary>
        private bool _indexEventsHooked;

        // The latest typed text wins: a generation counter drops late results.
        private int _searchGeneration;
        /// <summary>
        /// Token source of the search in flight; each new search replaces it, and only the search
        /// that owns it clears it.
        /// </summary>
        private CancellationTokenSource _searchCts;
        /// <summary>
        /// Hits from the last local search, kept so a server answer or a removed chip can reorder
        /// them without searching again.
        /// </summary>
        private IReadOnlyList<PlaySearchHit> _localHits = new List<PlaySearchHit>();
        /// <summary>
        /// Filled by BuildSearchRequest for the candidates it sends, then handed to OrderResults
        /// together with the server ranking.
        /// </summary>
        private Dictionary<string, string> _candidateIds = new Dictionary<string, string>();
        private PlayDataFilter _filters = new PlayDataFilter();
        /// <summary>
        /// Trimmed query of the latest search, reused by the wider fallback search and by explain.
        /// </summary>
        private string _lastQuery;
        /// <summary>
        /// Paths actually shown, in list order; explain sends these, so it describes what the user
        /// sees.
        /// </summary>
        private List<string> _shownPaths = new List<string>();
        /// <summary>
        /// Null means no server ranking applies yet; an empty list means the server answered with
        /// no ranks, which can still trigger the no-match status.
        /// </summary>
        private List<LibraryRank> _ranked;
        /// <summary>
        /// AnyMatch from the last ranked answer; with no server picks kept and a value below
        /// PlaySearchComposer.NoMatchBelow, the page reports no match.
        /// </summary>
        private double _anyMatch;
        private Dictionary<string, string> _columnLabels;
        /// <summary>
        /// Set when a search was asked for while the index could not serve it; OnIndexStateChanged
        /// reruns the search once it can.
        /// </summary>
        private bool _searchPending;
        /// <summary>
        /// A license or version status reported by the server; shown instead of the offline text
        /// whenever the AI service says it is unavailable.
        /// </summary>
        private string _aiDisabledStatus;

        /// <summary>
        /// Explain runs in the background: the generation disowns results
        /// that arrive after a new search, the counter allows a single run,
        /// nothing bounds the wait. The text arrives whole.
        /// </summary>
        private int _explainGeneration;
        /// <summary>
        /// Zero when no explain call is in flight, otherwise that call's generation; UpdateUI keeps
        /// Explain disabled while it is non-zero.
        /// </summary>
        private int _runningExplainGen;

        /// <summary>
        /// Owns the debounce timer, the drag-drop behavior manager and the bar manager, all
        /// released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public PlaySelectorAIPage(MultiViewControl multiViewControl)
        {
            _multiViewControl = multiViewControl ?? throw new ArgumentNullException(nameof(multiViewControl));
            InitializeComponent();
            // Overrides the designer's read-only header.
            pageHeader.Readonly = false;

            _debounce = new System.Windows.Forms.Timer(components) { Interval = 300 };
            _debounce.Tick += Debounce_Tick;

            try {
                // Icons come from the resources of PlaySelectorPage, under "svgImageCollection."
                // plus each name; a name with no SVG resource is skipped, and any failure leaves
                // the list without icons.
                var resources = new System.Resources.ResourceManager(typeof(PlaySelectorPage));
                var collection = new DevExpress.Utils.SvgImageCollection();
                const string imageNames = "image, microsoft-excel, microsoft-powerpoint, microsoft-visio, microsoft-word, blank";
                // Splitting on ", " yields six names, such as "image" and "microsoft-excel".
                foreach (var name in imageNames.Split(new[] { ", " }, StringSplitOptions.None)) {
                    if (resources.GetObject("svgImageCollection." + name) is DevExpress.Utils.Svg.SvgImage icon)
                        collection.Add(name, icon);
                }
                lbResultItems.ImageList = collection;
            } catch {
                // Items still show their text without icons.
            }
            lbResultItems.DisplayMember = nameof(ILibraryItem.Name);
            lbResultItems.ImageIndexMember = nameof(ILibraryItem.ImageIndex);

            // Drag support exists only with the DragDrop license extension; results can be dragged
            // out, but with AllowDrop off nothing can be dropped on the list.
            if (ServiceRegistry.LicensingService.HasExtension(ExtensionTypes.DragDrop)) {
                var behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(components);
                behaviorManager.Attach<DevExpress.Utils.DragDrop.DragDropBehavior>(lbResultItems, behavior => {
                    behavior.Properties.AllowDrop = false;
                    behavior.Properties.PreviewVisible = true;
                });
            }

            // On disposal the page stops listening to the index, cancels a running search and
            // disposes the token source it still holds.
            Disposed += (s, e) => {
                UnhookIndexEvents();
                CancelSearch();
                _searchCts?.Dispose();
            };
        }

        #region view lifecycle
        /// <summary>
        /// Runs each time the page is shown: it resolves services again, clears the column label
        /// cache so changed settings are read, and starts or refreshes the index build; errors are
        /// logged, not thrown.
        /// </summary>
        public override void ViewActivated()
        {
            try {
                _controller = ServiceRegistry.Get<IPlaybookController>();
                ServiceRegistry.TryGet<IPlayLibraryIndexService>(out _index);
                ServiceRegistry.TryGet<ILibraryAIService>(out _ai);
                ServiceRegistry.TryGet<IAIModelAPIService>(out _chat);
                _columnLabels = null;
                // Explain is shown only when a chat service is registered.
                bbtnExplain.Visibility = _chat != null ? BarItemVisibility.Always : BarItemVisibility.Never;

                playIndexStatus.OpenSettings = OpenIndexSettings;
                playIndexStatus.Attach(_index);

                // Without an index service nothing can be searched, so the query box is disabled
                // and the status names the license.
                if (_index == null) {
                    SetSearchStatus(NotLicensedStatus);
                    txtQuery.Enabled = false;
                    UpdateUI();
                    return;
                }

                txtQuery.Enabled = true;
                HookIndexEvents();
                // EnsureIndexBuilt is async void and returns at its first await; build progress
                // reaches the page through the StateChanged handler hooked just before.
                EnsureIndexBuilt();
                UpdateUI();
                txtQuery.Focus();
            } catch (Exception ex) {
                ServiceRegistry.AddInLogService?.AddError("AI search: the page could not start.", ex, null);
            }
        }

        /// <summary>
        /// A hidden page stops reacting to index changes; ViewActivated hooks them again.
        /// </summary>
        public override void Hiding()
        {
            UnhookIndexEvents();
        }

        private void HookIndexEvents()
        {
            if (_indexEventsHooked || _index == null) return;
            _index.StateChanged += Index_StateChanged;
            _indexEventsHooked = true;
        }

        private void UnhookIndexEvents()
        {
            // Returns before Detach when nothing is hooked, so playIndexStatus is detached only
            // together with the event.
            if (!_indexEventsHooked || _index == null) return;
            _index.StateChanged -= Index_StateChanged;
            _indexEventsHooked = false;
            playIndexStatus.Detach();
        }

        private void LeavePage()
        {
            UnhookIndexEvents();
            // Unhooks first so no state event reaches a page that is no longer shown.
            _multiViewControl.SetActiveView("PlaySelector");
        }

        private void RunOnUiThread(Action action)
        {
            // Nothing runs once the page is disposed or before its handle exists, because
            // BeginInvoke needs a handle.
            if (action == null || IsDisposed || Disposing || !IsHandleCreated) return;
            if (InvokeRequired) {
                try {
                    // BeginInvoke queues without waiting, so disposal is checked again when the
                    // call runs; the two caught exceptions cover a handle destroyed between the
                    // check and the call.
                    BeginInvoke(new Action(() => {
                        if (!IsDisposed && !Disposing) action();
                    }));
                } catch (ObjectDisposedException) { } catch (InvalidOperationException) { }
            }
            else {
                // Already on the UI thread, the action runs synchronously.
                action();
            }
        }

        /// <summary>
        /// StateChanged may be raised off the UI thread, so the work is marshalled.
        /// </summary>
        private void Index_StateChanged(object sender, EventArgs e)
        {
            RunOnUiThread(OnIndexStateChanged);
        }

        private void OnIndexStateChanged()
        {
            if (_index == null) return;
            // A failed state counts only when the index has no files either; a rebuild that failed
            // with, say, 1200 files still indexed stays searchable and shows no error.
            var failed = _index.State == PlayIndexState.Failed && !IsIndexSearchable;
            if (failed) {
                _searchPending = false;
                SetSearchStatus(IndexFailedStatus);
                return;
            }
            // Clears the building notice once the index settles with nothing typed; with a query,
            // the pending retry below sets a new status.
            if (lblSearchStatus.Text == IndexBuildingStatus && !IsIndexBusy && string.IsNullOrWhiteSpace(txtQuery.Text))
                SetSearchStatus(string.Empty);
            // Retries a search that waited for the index, or a typed query whose last attempt met
            // a failed index; && binds before || here.
            var retry = _searchPending
                        || lblSearchStatus.Text == IndexFailedStatus && !string.IsNullOrWhiteSpace(txtQuery.Text);
            if (retry && IsIndexSearchable)
                RunSearchAsync();
        }

        /// <summary>
        /// Searchable when ready, or while loading or building once any files are indexed, so
        /// partial results appear early.
        /// </summary>
        private bool IsIndexSearchable => _index != null
                                          && (_index.State == PlayIndexState.Ready || _index.FileCount > 0);

        private bool IsIndexBusy => _index != null
                                    && (_index.State == PlayIndexState.Loading
                                        || _index.State == PlayIndexState.Building);

        /// <summary>
        /// As an async void method it catches everything itself; cancellation and disposal are
        /// expected on teardown and are not logged.
        /// </summary>
        private async void EnsureIndexBuilt()
        {
            // Copied so a later ViewActivated replacing _index does not change which index this
            // call waits on.
            var index = _index;
            if (index == null) return;
            try {
                // A ready index is being refreshed, so the status control shows that until the
                // await ends; ClearRefreshing runs on every exit.
                if (index.State == PlayIndexState.Ready) playIndexStatus.MarkRefreshing();
                await index.EnsureBuiltAsync();
            } catch (OperationCanceledException) {
            } catch (ObjectDisposedException) {
            } catch (Exception ex) {
                ServiceRegistry.AddInLogService?.AddError("AI search: the play index could not be built.", ex, null);
            } finally {
                playIndexStatus.ClearRefreshing();
            }
        }

        private void OpenIndexSettings()
        {
            // Only OK in the dialog reloads the header and reapplies the palette color from the
            // playbook settings.
            if (ApplicationSettings.ShowSettingsDialog(ApplicationSettingsTab.PlayIndex) == DialogResult.OK) {
                pageHeader.Reload();
                ServiceRegistry.ConfigurationService.LoadPalette(
                    ServiceRegistry.Get<IPlaybookSettings>().PalletColor, null);
            }
        }
        #endregion

        #region search
        private void txtQuery_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The next search finds an empty query and calls ClearResults.
            txtQuery.Text = null;
        }

        private void txtQuery_Properties_EditValueChanged(object sender, EventArgs e)
        {
            // Stop then Start restarts the 300 ms wait, so fast typing leads to one search after
            // the last keystroke.
            _debounce.Stop();
            _debounce.Start();
        }

        private void txtQuery_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter searches at once: the key press is suppressed so the box gets no character,
            // and the timer is stopped so the same text is not searched again 300 ms later.
            if (e.KeyCode == Keys.Return) {
                e.Handled = true;
                e.SuppressKeyPress = true;
                _debounce.Stop();
                // The task is not awaited; RunSearchAsync catches its own exceptions.
                RunSearchAsync();
            }
        }

        private void Debounce_Tick(object sender, EventArgs e)
        {
            // Stopped so each burst of typing gives a single tick.
            _debounce.Stop();
            RunSearchAsync();
        }

        private void CancelSearch()
        {
            var cts = _searchCts;
            if (cts == null) return;
            try {
                // Cancel throws ObjectDisposedException when the owning search has already
                // disposed the source, and AggregateException when callbacks on its token throw;
                // only the latter is logged.
                cts.Cancel();
            } catch (ObjectDisposedException) {
            } catch (AggregateException ex) {
                ServiceRegistry.AddInLogService?.AddError("AI search: cancelling a search failed.", ex, null);
            }
        }

        /// <summary>
        /// One search cycle: local results show immediately, then the server
        /// ranks and filters them when it answers; an offline server keeps
        /// the local order.
        /// </summary>
        private async Task RunSearchAsync()
        {
            // The generation is taken before any await, so every later answer can be matched
            // against the newest search.
            var gen = ++_searchGeneration;
            // Cancelling the previous source ends its pending SearchAsync with
            // OperationCanceledException, which returns quietly below.
            CancelSearch();
            var cts = new CancellationTokenSource();
            _searchCts = cts;
            try {
                // A new search drops any explanation and frees the Explain button even if its call
                // is still running.
                HideExplain(true);
                var query = txtQuery.Text?.Trim();
                _lastQuery = query;
                _searchPending = false;
                if (string.IsNullOrEmpty(query)) {
                    ClearResults();
                    return;
                }
                var index = _index;
                if (index == null) return;
                // While the index has no usable files, the search waits and _searchPending lets
                // OnIndexStateChanged rerun it; a failed index does not wait.
                if (!IsIndexSearchable) {
                    if (index.State == PlayIndexState.Failed)
                        SetSearchStatus(IndexFailedStatus);
                    else {
                        _searchPending = true;
                        SetSearchStatus(IndexBuildingStatus);
                    }
                    return;
                }

                // Up to 40 local hits; a null result counts as none.
                _localHits = index.Search(query, 40, null) ?? new List<PlaySearchHit>();
                // Server state is reset so ApplyRankingAndFilters shows the local hits alone
                // before the server is asked.
                _ranked = null;
                _anyMatch = 0d;
                _filters = new PlayDataFilter();
                _candidateIds = new Dictionary<string, string>();
                SetSearchStatus(LocalStatus);
                ApplyRankingAndFilters();

                // In each early return the local results stay on screen and only the status
                // changes.
                if (_ai == null) {
                    SetSearchStatus(NotLicensedStatus);
                    return;
                }
                if (!_ai.IsAvailable) {
                    SetSearchStatus(_aiDisabledStatus ?? OfflineStatus);
                    return;
                }

                // BuildSearchRequest fills this map while building the request; it is stored only
                // after the call returns.
                var candidateIds = new Dictionary<string, string>();
                var request = PlaySearchComposer.BuildSearchRequest(query, _localHits, index,
                    GetColumnLabels(), candidateIds);
                _candidateIds = candidateIds;
                var timer = Stopwatch.StartNew();
                LibrarySearchResponse response;
                try {
                    response = await _ai.SearchAsync(request, cts.Token);
                } catch (OperationCanceledException) {
                    // A cancelled call was replaced by a newer search, which owns the status and
                    // the list.
                    return;
                } catch (Exception ex) {
                    ServiceRegistry.AddInLogService?.AddError("AI search: the server search failed.", ex, null);
                    // A failed call is treated as no answer, so ApplyServerResponse shows the
                    // offline status.
                    response = null;
                }
                timer.Stop();
                // Passed with gen, so the answer is dropped on the UI thread if another search has
                // started meanwhile.
                RunOnUiThread(() => ApplyServerResponse(gen, request, response, timer.ElapsedMilliseconds));
            } catch (Exception ex) {
                ServiceRegistry.AddInLogService?.AddError("AI search: the search failed.", ex, null);
                // The failure status shows only if no newer search has taken over.
                RunOnUiThread(() => { if (gen == _searchGeneration) SetSearchStatus(SearchFailedStatus); });
            } finally {
                // Clears the field only if it still holds this source, so a newer search's source
                // is kept; this source is then disposed.
                Interlocked.CompareExchange(ref _searchCts, null, cts);
                cts.Dispose();
            }
        }

        /// <summary>
        /// The branches run in order: no answer, switched off, failure, shadow mode, real ranking;
        /// only the last changes the ranking or filters, the others leave the local list as shown.
        /// </summary>
        private void ApplyServerResponse(int gen, LibrarySearchRequest request, LibrarySearchResponse response, long elapsedMs)
        {
            // Stale answers are dropped without logging.
            if (gen != _searchGeneration || IsDisposed) return;
            string status;
            try {
                if (response == null) {
                    status = OfflineStatus;
                    SetSearchStatus(status);
                }
                else if (response.IsTurnedOff) {
                    status = LocalStatus;
                    SetSearchStatus(status);
                }
                else if (!response.IsSuccess) {
                    status = StatusForFailure(response.Error);
                    SetSearchStatus(status);
                }
                else if (string.Equals(response.Mode, "shadow", StringComparison.OrdinalIgnoreCase)) {
                    status = LocalStatus;
                    SetSearchStatus(status);
                    LogShadow(request, response);
                }
                else {
                    // A successful answer with no ranking becomes an empty list, not null, so the
                    // no-match check can still fire.
                    _ranked = response.Ranking ?? new List<LibraryRank>();
                    _anyMatch = response.AnyMatch;
                    // Filters may only name columns sent in the request, compared
                    // case-insensitively; others go to rejected.
                    var columnKeys = new HashSet<string>(request.Columns.Select(c => c.Key), StringComparer.OrdinalIgnoreCase);
                    var rejected = new List<string>();
                    _filters = PlaySearchComposer.FiltersFromResponse(response.Filters, columnKeys, GetColumnLabels(), rejected);
                    LogRejectedFilters(rejected);
                    // Ranked is set first because ApplyRankingAndFilters may replace it with the
                    // no-match text; reading the label afterwards records which one stayed.
                    SetSearchStatus(RankedStatus);
                    ApplyRankingAndFilters();
                    status = lblSearchStatus.Text;
                }
            } catch (Exception ex) {
                ServiceRegistry.AddInLogService?.AddError("AI search: the server answer could not be applied.", ex, null);
                // An answer that cannot be applied falls back to the offline status; the debug log
                // below still runs.
                status = OfflineStatus;
                SetSearchStatus(status);
            }
            var logService = ServiceRegistry.AddInLogService;
            if (logService != null && logService.IsDebugEnabled) {
                // The first matching case names the outcome, so a degraded answer that also
                // carries an error reads "degraded" plus its reason.
                var outcome = response == null ? "no answer"
                    : response.Degraded ? "degraded " + response.DegradedReason
                    : response.Error != null ? "error"
                    : response.Mode ?? "on";
                logService.AddDebug(string.Format(
                    "AI search: \"{0}\", {1} candidates, {2} ms, {3}, status \"{4}\".",
                    request.Query, request.Files.Count, elapsedMs, outcome, status), null);
            }
        }

        /// <summary>
        /// Two exact server messages are remembered in _aiDisabledStatus, the update message as the
        /// status text itself; any other error gives the offline text for this search only.
        /// </summary>
        private string StatusForFailure(string error)
        {
            if (error == "AI search is not enabled for this license.") _aiDisabledStatus = NotLicensedStatus;
            else if (error == "Update MileNor to use AI search.") _aiDisabledStatus = error;
            else return OfflineStatus;
            return _aiDisabledStatus;
        }

        /// <summary>
        /// Rejected filters are written only with the debug log on, one line per entry.
        /// </summary>
        private static void LogRejectedFilters(List<string> rejected)
        {
            var logService = ServiceRegistry.AddInLogService;
            if (rejected.Count == 0 || logService == null || !logService.IsDebugEnabled) return;
            foreach (var entry in rejected)
                logService.AddDebug("AI search: AiRejectedFilter:" + entry, null);
        }

        /// <summary>
        /// The trial compare: what the local ranking was and what the answer
        /// would have changed, recorded with the Debug toggle. The ranking
        /// itself does not change.
        /// </summary>
        private void LogShadow(LibrarySearchRequest request, LibrarySearchResponse response)
        {
            var logService = ServiceRegistry.AddInLogService;
            if (logService == null || !logService.IsDebugEnabled) return;
            // Compares the first 5 candidates sent, in local order, with the server's top 5;
            // relevance uses two decimals and invariant culture, for example "a 0.87", so logs
            // read alike in every locale.
            var local = string.Join(", ", request.Files.Take(5).Select(f => f.Id));
            var server = string.Join(", ", (response.Ranking ?? new List<LibraryRank>())
                .Take(5).Select(r => r.Id + " " + r.Relevance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)));
            // Each filter reads as "column op v1 p1|v2 p2", filters joined by "; "; null filters
            // and values are skipped.
            var applied = string.Join("; ", (response.Filters ?? new List<LibraryFilter>())
                .Where(f => f != null)
                .Select(f => f.Column + " " + f.Op + " "
                    + string.Join("|", (f.Values ?? new List<LibraryFilterValue>())
                        .Where(v => v != null)
                        .Select(v => v.Value + " " + v.Probability.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)))));
            logService.AddDebug("AI search shadow: \"" + request.Query + "\", local top [" + local
                                + "], server top [" + server + "], filters [" + applied + "].", null);
        }

        /// <summary>
        /// Merges the last local hits, the server ranking and the current filters into the list; it
        /// runs again after a chip is removed, without a new search.
        /// </summary>
        private void ApplyRankingAndFilters()
        {
            if (_index == null) return;
            try {
                // Null means no filter applies; otherwise only paths returned by the index filter
                // pass, matched case-insensitively.
                var passing = _filters.HasAnyFilter
                    ? new HashSet<string>(_index.ApplyFilter(_filters), StringComparer.OrdinalIgnoreCase)
                    : null;
                // The delegate lets OrderResults run a wider search of WideSearchTop hits for the
                // last query when it needs one.
                var query = _lastQuery;
                var paths = PlaySearchComposer.OrderResults(_localHits, _ranked, _candidateIds, passing,
                    () => _index.Search(query, PlaySearchComposer.WideSearchTop, null), out var serverKept);
                // No match is reported only when the server ranked, none of its picks survived and
                // AnyMatch is below the threshold; removing a chip that lets picks through turns
                // the status back to ranked.
                if (_ranked != null && serverKept == 0 && _anyMatch < PlaySearchComposer.NoMatchBelow)
                    SetSearchStatus(NoMatchStatus);
                else if (_ranked != null && lblSearchStatus.Text == NoMatchStatus)
                    SetSearchStatus(RankedStatus);
                // Chips are rebuilt before the list so both reflect the same _filters.
                RebuildChips();
                Populate(paths);
            } catch (Exception ex) {
                ServiceRegistry.AddInLogService?.AddError("AI search: the results could not be shown.", ex, null);
                SetSearchStatus(SearchFailedStatus);
            }
        }

        /// <summary>
        /// Resets the same state RunSearchAsync resets before a server call, and also empties
        /// status, chips and list.
        /// </summary>
        private void ClearResults()
        {
            _localHits = new List<PlaySearchHit>();
            _ranked = null;
            _anyMatch = 0d;
            _filters = new PlayDataFilter();
            _candidateIds = new Dictionary<string, string>();
            SetSearchStatus(string.Empty);
            RebuildChips();
            Populate(new List<string>());
        }

        private void SetSearchStatus(string text)
        {
            lblSearchStatus.Text = text ?? string.Empty;
        }

        private Dictionary<string, string> GetColumnLabels()
        {
            // Built once per activation; a failure caches an empty case-insensitive map, so the
            // read is not retried until ViewActivated clears it.
            if (_columnLabels != null) return _columnLabels;
            try {
                // Labels come from every add-in column set of the default settings, flattened,
                // skipping null sets.
                var columnSets = ServiceRegistry.SettingsService?.Default?.AddInColumnSets?.Values
                    .Where(v => v != null).SelectMany(v => v);
                _columnLabels = PlaySearchComposer.BuildColumnLabels(columnSets);
            } catch (Exception ex) {
                ServiceRegistry.AddInLogService?.AddError("AI search: the column names could not be read.", ex, null);
                _columnLabels = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            return _columnLabels;
        }

        private void RebuildChips()
        {
            // Layout is suspended so adding many chips lays out once.
            flowChips.SuspendLayout();
            try {
                // ToList copies the children first, since disposing a child removes it from
                // Controls during the loop.
                foreach (var control in flowChips.Controls.Cast<Control>().ToList())
                    control.Dispose();
                flowChips.Controls.Clear();
                // One chip per clause; its Tag keeps the clause so a click removes that exact
                // clause.
                foreach (var clause in _filters.Clauses) {
                    var chip = new SimpleButton {
                        Text = PlaySearchComposer.ChipText(clause),
                        Tag = clause,
                        AutoSize = true,
                        Margin = new Padding(0, 0, 4, 4)
                    };
                    chip.ToolTip = "Remove this filter";
                    chip.Click += Chip_Click;
                    flowChips.Controls.Add(chip);
                }
                // Hidden with no clauses so its auto-sized row collapses.
                flowChips.Visible = _filters.Clauses.Count > 0;
            } finally {
                flowChips.ResumeLayout();
            }
        }

        private void Chip_Click(object sender, EventArgs e)
        {
            // Removal is deferred with BeginInvoke because ApplyRankingAndFilters rebuilds the
            // chips, disposing the clicked button while its Click handler still runs.
            if ((sender as Control)?.Tag is PlayDataFilterClause clause) {
                BeginInvoke(new Action(() => {
                    if (IsDisposed) return;
                    // Remove returns false when the clause is already gone, for example after a
                    // second queued click, and nothing happens then.
                    if (_filters.Clauses.Remove(clause)) {
                        // The explanation no longer fits the list, so it is hidden; a running
                        // explain stays counted, and its late answer is dropped by the generation
                        // bump.
                        HideExplain(false);
                        ApplyRankingAndFilters();
                    }
                }));
            }
        }

        /// <summary>
        /// Turns paths into library items; paths that fail are left out, so items and _shownPaths
        /// stay in step but may be shorter than paths.
        /// </summary>
        private void Populate(IReadOnlyList<string> paths)
        {
            var items = new List<ILibraryItem>();
            var shown = new List<string>();
            var tooLong = 0;
            foreach (var path in paths) {
                try {
                    var item = LibraryFactory.CreateItem(path, null);
                    if (item != null) {
                        items.Add(item);
                        shown.Add(path);
                    }
                } catch (Exception ex) when (PathLimits.IsPathTooLongError(ex)) {
                    // Path-too-long errors are counted and reported in one warning; other errors
                    // and null items drop the path silently.
                    tooLong++;
                } catch (Exception) {
                }
            }
            if (tooLong > 0)
                ServiceRegistry.AddInLogService?.AddWarning(
                    $"AI search: {tooLong} results left out because their path is too long.");
            lbResultItems.BeginUpdate();
            try {
                lbResultItems.DataSource = items;
                // The first result is selected so Add works at once.
                if (items.Count > 0) lbResultItems.SelectedIndex = 0;
            } finally {
                lbResultItems.EndUpdate();
            }
            _shownPaths = shown;
            UpdateUI();
        }

        private void UpdateUI()
        {
            var hasItems = lbResultItems.ItemCount > 0;
            // Add needs a selection, Add All only items, and Explain also a chat service with no
            // explain in flight.
            bbtnAdd.Enabled = hasItems && lbResultItems.SelectedIndex >= 0;
            bbtnAddAll.Enabled = hasItems;
            bbtnExplain.Enabled = _chat != null && hasItems && Volatile.Read(ref _runningExplainGen) == 0;
        }
        #endregion

        #region actions
        private void bbtnAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddSelectedItems();
        }

        private void bbtnAddAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddAllItems();
        }

        /// <summary>
        /// A double-click adds the selected item.
        /// </summary>
        private void lbResultItems_DoubleClick(object sender, EventArgs e)
        {
            // Adds only the focused item through AddItem, whereas Add sends every selected item.
            if (lbResultItems.SelectedValue is ILibraryItem item) {
                try {
                    Cursor = Cursors.WaitCursor;
                    _controller?.AddItem(item);
                } finally {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void lbResultItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void AddSelectedItems()
        {
            // The list allows extended multi-selection, so this may hold several items, sent in
            // one AddToDocument call.
            var selection = lbResultItems.SelectedItems.Cast<ILibraryItem>().ToList();
            if (selection.Count > 0 && _controller != null) {
                try {
                    Cursor = Cursors.WaitCursor;
                    _controller.AddToDocument(selection);
                } finally {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void AddAllItems()
        {
            // Adds the whole list as Populate built it, whatever is selected.
            if (lbResultItems.DataSource is List<ILibraryItem> items && items.Count > 0 && _controller != null) {
                try {
                    Cursor = Cursors.WaitCursor;
                    _controller.AddToDocument(items);
                } finally {
                    Cursor = Cursors.Default;
                }
            }
        }
        #endregion

        #region explain
        /// <summary>
        /// As an async void handler it catches everything itself; the running counter lets one
        /// explain start at a time, unless a new search frees it early.
        /// </summary>
        private async void bbtnExplain_ItemClick(object sender, ItemClickEventArgs e)
        {
            var gen = 0;
            try {
                var chat = _chat;
                if (chat == null || _index == null || _shownPaths.Count == 0
                    || Volatile.Read(ref _runningExplainGen) != 0) return;
                // The request is built before the generation changes, so a throw here leaves gen
                // at 0 and the counter untouched.
                var request = PlaySearchComposer.BuildExplainRequest(_lastQuery, _shownPaths,
                    _index, GetColumnLabels());
                gen = ++_explainGeneration;
                Volatile.Write(ref _runningExplainGen, gen);
                UpdateUI();
                AIChatResponse response = null;
                Exception error = null;
                try {
                    // Chat is synchronous, so it runs on the thread pool; nothing cancels or times
                    // out the wait.
                    response = await Task.Run(() => chat.Chat(request));
                } catch (Exception ex) {
                    error = ex;
                } finally {
                    // Cleared only if it still holds this run's value: after a new search reset it
                    // and another explain started, this finishing call must not free the newer
                    // one.
                    Interlocked.CompareExchange(ref _runningExplainGen, 0, gen);
                }
                var done = gen;
                // CompleteExplain runs on the UI thread and drops the answer if the generation has
                // moved on.
                RunOnUiThread(() => CompleteExplain(done, response, error));
            } catch (Exception ex) {
                ServiceRegistry.AddInLogService?.AddError("AI search: explain failed.", ex, null);
                // Frees the counter only if this run had set it.
                if (gen != 0) Interlocked.CompareExchange(ref _runningExplainGen, 0, gen);
                RunOnUiThread(UpdateUI);
            }
        }

        private void CompleteExplain(int gen, AIChatResponse response, Exception error)
        {
            try {
                // Any search, chip removal or later explain bumps _explainGeneration, so this text
                // is discarded.
                if (gen != _explainGeneration) return;
                string text;
                // An exception shows the generic message, a failed response its server error text,
                // a success its trimmed content; blank text of any kind falls back to the generic
                // message.
                if (error != null) {
                    ServiceRegistry.AddInLogService?.AddError("AI search: explain failed.", error, null);
                    text = null;
                }
                else if (response != null && response.IsSuccess) {
                    text = response.Content?.Trim();
                }
                else {
                    text = response?.Error;
                }
                ShowExplain(string.IsNullOrWhiteSpace(text) ? "Could not explain these results." : text);
            } catch (Exception ex) {
                ServiceRegistry.AddInLogService?.AddError("AI search: the explanation could not be shown.", ex, null);
            } finally {
                // Re-enables Explain once the counter is clear.
                UpdateUI();
            }
        }

        private void ShowExplain(string text)
        {
            memoExplain.Text = text;
            // The designer gives this row Absolute 0; here it gets 96 px at 96 DPI, or 144 px at a
            // DeviceDpi of 144.
            tableLayoutPanel.RowStyles[tableLayoutPanel.GetRow(memoExplain)].Height = ExplainRowHeight * DeviceDpi / 96f;
            memoExplain.Visible = true;
        }

        private void HideExplain(bool dropRunning)
        {
            // The bump disowns any explain answer still on its way.
            _explainGeneration++;
            // True for a new search, which frees Explain at once; false for a chip removal, which
            // keeps it disabled until the old call ends.
            if (dropRunning) Interlocked.Exchange(ref _runningExplainGen, 0);
            memoExplain.Visible = false;
            memoExplain.Text = string.Empty;
            // Height 0 collapses the row so the list takes the space.
            tableLayoutPanel.RowStyles[tableLayoutPanel.GetRow(memoExplain)].Height = 0f;
            UpdateUI();
        }
        #endregion

        #region back
        /// <summary>
        /// Back and Done both leave through LeavePage, which unhooks index events first.
        /// </summary>
        private void bbtnBack_ItemClick(object sender, ItemClickEventArgs e)
        {
            LeavePage();
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            LeavePage();
        }
        #endregion

        #region Generated Code
        /// <summary>
        /// components holds the debounce timer, the behavior manager and the bar manager, so
        /// disposing it releases all three.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A single-column table of nine rows from header to action bar; row 6 takes the remaining
        /// space for results, and row 7, the explain memo, starts at zero height.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.pageHeader = new MileNor.Core.Controls.PageHeader();
            this.panelTop = new DevExpress.XtraEditors.PanelControl();
            this.btnDone = new DevExpress.XtraEditors.SimpleButton();
            this.titleLabel = new DevExpress.XtraEditors.LabelControl();
            this.txtQuery = new DevExpress.XtraEditors.ButtonEdit();
            this.playIndexStatus = new MileNor.Playbook.Core.Controls.PlayIndexStatusControl();
            this.flowChips = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSearchStatus = new DevExpress.XtraEditors.LabelControl();
            this.lbResultItems = new DevExpress.XtraEditors.ImageListBoxControl();
            this.memoExplain = new DevExpress.XtraEditors.MemoEdit();
            this.standaloneBarDockControl = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barActions = new DevExpress.XtraBars.Bar();
            this.bbtnAdd = new DevExpress.XtraBars.BarButtonItem();
            this.bbtnAddAll = new DevExpress.XtraBars.BarButtonItem();
            this.bbtnExplain = new DevExpress.XtraBars.BarButtonItem();
            this.bbtnBack = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelTop)).BeginInit();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtQuery.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbResultItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoExplain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.pageHeader, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.panelTop, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.txtQuery, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.playIndexStatus, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.flowChips, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.lblSearchStatus, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.lbResultItems, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.memoExplain, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.standaloneBarDockControl, 0, 8);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 9;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 42F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 42F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(370, 600);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // pageHeader
            // 
            this.pageHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pageHeader.Location = new System.Drawing.Point(3, 3);
            this.pageHeader.Name = "pageHeader";
            this.pageHeader.Readonly = true;
            this.pageHeader.Size = new System.Drawing.Size(364, 44);
            this.pageHeader.TabIndex = 0;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.btnDone);
            this.panelTop.Controls.Add(this.titleLabel);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(3, 53);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(364, 36);
            this.panelTop.TabIndex = 1;
            // 
            // btnDone
            // 
            this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDone.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDone.Appearance.Options.UseFont = true;
            this.btnDone.Location = new System.Drawing.Point(310, 5);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(52, 26);
            this.btnDone.TabIndex = 1;
            this.btnDone.Text = "Done";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // titleLabel
            // 
            this.titleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.titleLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Appearance.Options.UseFont = true;
            this.titleLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.titleLabel.Location = new System.Drawing.Point(8, 9);
            this.titleLabel.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(290, 19);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "AI Search";
            // 
            // txtQuery
            // 
            this.txtQuery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtQuery.Location = new System.Drawing.Point(3, 95);
            this.txtQuery.MenuManager = this.barManager;
            this.txtQuery.Name = "txtQuery";
            this.txtQuery.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.txtQuery.Properties.NullValuePrompt = "Search plays (e.g. 3rd and short Cover 3)";
            this.txtQuery.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txtQuery_Properties_ButtonClick);
            this.txtQuery.Properties.EditValueChanged += new System.EventHandler(this.txtQuery_Properties_EditValueChanged);
            this.txtQuery.Size = new System.Drawing.Size(364, 20);
            this.txtQuery.TabIndex = 2;
            this.txtQuery.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtQuery_KeyDown);
            // 
            // playIndexStatus
            // 
            this.playIndexStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.playIndexStatus.Location = new System.Drawing.Point(3, 134);
            this.playIndexStatus.Margin = new System.Windows.Forms.Padding(3, 11, 3, 3);
            this.playIndexStatus.Name = "playIndexStatus";
            this.playIndexStatus.Size = new System.Drawing.Size(364, 26);
            this.playIndexStatus.TabIndex = 3;
            // 
            // flowChips
            // 
            this.flowChips.AutoSize = true;
            this.flowChips.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowChips.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowChips.Location = new System.Drawing.Point(3, 161);
            this.flowChips.Name = "flowChips";
            this.flowChips.Size = new System.Drawing.Size(364, 0);
            this.flowChips.TabIndex = 5;
            this.flowChips.Visible = false;
            // 
            // lblSearchStatus
            // 
            this.lblSearchStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSearchStatus.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblSearchStatus.Location = new System.Drawing.Point(3, 167);
            this.lblSearchStatus.Name = "lblSearchStatus";
            this.lblSearchStatus.Size = new System.Drawing.Size(364, 13);
            this.lblSearchStatus.TabIndex = 6;
            // 
            // lbResultItems
            // 
            this.lbResultItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbResultItems.Location = new System.Drawing.Point(3, 186);
            this.lbResultItems.Name = "lbResultItems";
            this.lbResultItems.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbResultItems.Size = new System.Drawing.Size(364, 363);
            this.lbResultItems.TabIndex = 7;
            this.lbResultItems.SelectedIndexChanged += new System.EventHandler(this.lbResultItems_SelectedIndexChanged);
            this.lbResultItems.DoubleClick += new System.EventHandler(this.lbResultItems_DoubleClick);
            // 
            // memoExplain
            // 
            this.memoExplain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memoExplain.Location = new System.Drawing.Point(3, 555);
            this.memoExplain.MenuManager = this.barManager;
            this.memoExplain.Name = "memoExplain";
            this.memoExplain.Properties.ReadOnly = true;
            this.memoExplain.Size = new System.Drawing.Size(364, 90);
            this.memoExplain.TabIndex = 8;
            this.memoExplain.Visible = false;
            // 
            // standaloneBarDockControl
            // 
            this.standaloneBarDockControl.AutoSize = true;
            this.standaloneBarDockControl.CausesValidation = false;
            this.standaloneBarDockControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.standaloneBarDockControl.Location = new System.Drawing.Point(3, 561);
            this.standaloneBarDockControl.Manager = this.barManager;
            this.standaloneBarDockControl.Name = "standaloneBarDockControl";
            this.standaloneBarDockControl.Size = new System.Drawing.Size(364, 36);
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barActions});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockControls.Add(this.standaloneBarDockControl);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbtnAdd,
            this.bbtnAddAll,
            this.bbtnExplain,
            this.bbtnBack});
            this.barManager.MaxItemId = 5;
            // 
            // barActions
            // 
            this.barActions.BarName = "Actions";
            this.barActions.DockCol = 0;
            this.barActions.DockRow = 0;
            this.barActions.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.barActions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbtnAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbtnAddAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbtnExplain),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbtnBack)});
            this.barActions.OptionsBar.AllowQuickCustomization = false;
            this.barActions.OptionsBar.DrawBorder = false;
            this.barActions.OptionsBar.DrawDragBorder = false;
            this.barActions.StandaloneBarDockControl = this.standaloneBarDockControl;
            this.barActions.Text = "Actions";
            // 
            // bbtnAdd
            // 
            this.bbtnAdd.Caption = "Add";
            this.bbtnAdd.Id = 1;
            this.bbtnAdd.Name = "bbtnAdd";
            this.bbtnAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnAdd_ItemClick);
            // 
            // bbtnAddAll
            // 
            this.bbtnAddAll.Caption = "Add All";
            this.bbtnAddAll.Id = 2;
            this.bbtnAddAll.Name = "bbtnAddAll";
            this.bbtnAddAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnAddAll_ItemClick);
            // 
            // bbtnExplain
            // 
            this.bbtnExplain.Caption = "Explain";
            this.bbtnExplain.Hint = "Explain why these plays matched";
            this.bbtnExplain.Id = 3;
            this.bbtnExplain.Name = "bbtnExplain";
            this.bbtnExplain.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbtnExplain.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnExplain_ItemClick);
            // 
            // bbtnBack
            // 
            this.bbtnBack.Caption = "Back";
            this.bbtnBack.Id = 4;
            this.bbtnBack.Name = "bbtnBack";
            this.bbtnBack.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbtnBack_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(370, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 600);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(370, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 600);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(370, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 600);
            // 
            // PlaySelectorAIPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "PlaySelectorAIPage";
            this.Size = new System.Drawing.Size(370, 600);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelTop)).EndInit();
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtQuery.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbResultItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoExplain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Controls created in InitializeComponent; the bar items show in the standalone dock in
        /// the table's last row.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel;
        private PageHeader pageHeader;
        private PanelControl panelTop;
        private SimpleButton btnDone;
        private LabelControl titleLabel;
        private ButtonEdit txtQuery;
        private Playbook.Core.Controls.PlayIndexStatusControl playIndexStatus;
        private FlowLayoutPanel flowChips;
        private LabelControl lblSearchStatus;
        private ImageListBoxControl lbResultItems;
        private MemoEdit memoExplain;
        private BarManager barManager;
        private Bar barActions;
        private BarButtonItem bbtnAdd;
        private BarButtonItem bbtnAddAll;
        private BarButtonItem bbtnExplain;
        private BarButtonItem bbtnBack;
        private StandaloneBarDockControl standaloneBarDockControl;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
    }
}
