/*
 * Keeps a searchable index of the .pptx and .vsdx files found under the configured library
 * folders, and answers search, name-match, filter and vocabulary queries from whichever snapshot
 * was published last. A build runs on a background task. It loads the saved index once, lists each
 * library tree, keeps saved entries whose timestamp and length still match, reads the rest in
 * parallel through the file reader, then builds a new index, saves it when something changed, and
 * swaps it in. Callers await EnsureBuiltAsync before querying. MarkStale and RefreshSoon raise a
 * generation counter that makes the next check rebuild, and RefreshSoon also arms a delayed
 * one-shot timer. The index, vocabulary and column types are replaced as whole references, so
 * queries take no lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Models.AI.Library;
using MileNor.Core.Models.Settings;


namespace MileNor.Core.Indexing {

    public sealed class PlayLibraryIndexService : IPlayLibraryIndexService, IDisposable {

        /// <summary>
        /// The three providers and the reader are required. documentsPath may be null and is only
        /// passed on to PlayIndexPersistence.Load. A missing log falls back to PlayIndexLog.AddIn.
        /// </summary>
        public PlayLibraryIndexService(Func<IEnumerable<JALRITECLibrary>> libraryProvider, string appLocalDataPath, Func<IEnumerable<JALRITECColumnSet>> columnSetCatalogProvider,
                                       IPlayFileReader fileReader, IPlayIndexLog log = null, string documentsPath = null) {
            _libraries            = libraryProvider          ?? throw new ArgumentNullException(nameof(libraryProvider));
            _rootPath             = appLocalDataPath         ?? throw new ArgumentNullException(nameof(appLocalDataPath));
            _legacyRootPath       = documentsPath;
            _columnSets           = columnSetCatalogProvider ?? throw new ArgumentNullException(nameof(columnSetCatalogProvider));
            _reader               = fileReader               ?? throw new ArgumentNullException(nameof(fileReader));
            _log                  = log ?? PlayIndexLog.AddIn;
        }

        /// <summary>
        /// The providers are called again on every build, so a changed library list or column setup
        /// is picked up by the next build without recreating the service.
        /// </summary>
        private readonly Func<IEnumerable<JALRITECLibrary>>       _libraries;
        private readonly string                              _rootPath;
        private readonly string                              _legacyRootPath;
        private readonly Func<IEnumerable<JALRITECColumnSet>>     _columnSets;
        private readonly IPlayFileReader                     _reader;
        private readonly IPlayIndexLog                       _log;
        /// <summary>
        /// _buildLock guards _buildTask, _buildCts and the disposed flag. _refreshLock guards the
        /// timer and its due time. No method holds both at once: Dispose takes them one after the
        /// other, and the timer callback leaves _refreshLock before it starts a build.
        /// </summary>
        private readonly object                              _buildLock   = new object();
        private readonly object                              _refreshLock = new object();

        /// <summary>
        /// The latest build task, kept after it finishes until the next StartBuild replaces it. A
        /// completed task here means no build is running.
        /// </summary>
        private Task                                         _buildTask;
        private CancellationTokenSource                      _buildCts;
        private bool                                         _disposed;

        private Timer                                        _refreshTimer;
        private DateTime                                     _refreshDueUtc;

        /// <summary>
        /// Null until a build or a load of the saved index publishes one. Each query reads it once,
        /// so a swap during the query does not affect that query.
        /// </summary>
        private volatile PlayLexicalIndex                    _index;
        /// <summary>
        /// Column types and vocabulary start empty rather than null, so ApplyFilter and
        /// GetVocabulary work before any build.
        /// </summary>
        private volatile IReadOnlyDictionary<string, JALRITECColumnSet.JALRITECColumnTypes> _columnTypes = new Dictionary<string, JALRITECColumnSet.JALRITECColumnTypes>();
        private volatile IReadOnlyList<ColumnVocabulary>     _vocabulary = new List<ColumnVocabulary>().AsReadOnly();
        /// <summary>
        /// Entries of the last successful build, keyed by path case-insensitively. They are the
        /// starting point of the next incremental build. Null means the next build loads them from
        /// disk.
        /// </summary>
        private Dictionary<string, PersistedIndexEntry>      _entries;
        /// <summary>
        /// Root keys as last saved or loaded. A null set, or one that differs from the current
        /// libraries, forces a save even when no file changed.
        /// </summary>
        private HashSet<string>                              _savedRoots;

        /// <summary>
        /// MarkStale raises _staleGeneration. Build captures it at its start and stores it in
        /// _builtGeneration when it succeeds. Example: a build captures 3, MarkStale raises it to 4
        /// during the build, the build publishes 3, and because 3 ≠ 4 the next EnsureBuiltAsync
        /// builds again.
        /// </summary>
        private int                                          _staleGeneration;
        private int                                          _builtGeneration;
        private volatile PlayIndexState                      _state = PlayIndexState.NotBuilt;
        private volatile string                              _lastError;
        private volatile int                                 _skippedTooLong;
        private volatile int                                 _skippedContent;
        /// <summary>
        /// Tick values are 64-bit and are read with Interlocked.Read so they are not torn. Both are
        /// set to the same time at the end of a successful build, and zero means never built.
        /// _lastProgressTimestamp holds Stopwatch ticks, not DateTime ticks.
        /// </summary>
        private long                                         _lastRefreshTicks;
        private long                                         _lastBuiltTicks;
        private long                                         _lastProgressTimestamp;

        /// <summary>
        /// Ten minutes after the last successful build, EnsureBuiltAsync runs an incremental build
        /// even if nothing was marked stale. This picks up file changes nobody reported.
        /// </summary>
        private static readonly TimeSpan FreshFor = TimeSpan.FromMinutes(10);

        public static readonly TimeSpan DefaultRefreshDelay = TimeSpan.FromSeconds(5);


        /// <summary>
        /// One tenth of a second in Stopwatch ticks, so intermediate progress events come at most
        /// about ten times a second.
        /// </summary>
        private static readonly long ProgressIntervalTicks = Stopwatch.Frequency / 10;

        public event EventHandler                                       StateChanged;
        public event EventHandler<PlayIndexProgressEventArgs>           ProgressChanged;

        public PlayIndexState State            => _state;
        /// <summary>
        /// Zero until an index is published.
        /// </summary>
        public int            FileCount        => _index?.FileCount ?? 0;
        public string         LastError        => _lastError;
        public int            SkippedTooLong   => _skippedTooLong;
        public int            SkippedContent   => _skippedContent;

        /// <summary>
        /// Stays null after a load from the saved file alone, because only a completed build sets
        /// _lastBuiltTicks.
        /// </summary>
        public DateTime? LastBuiltUtc {
            get {
                var ticks = Interlocked.Read(ref _lastBuiltTicks);
                return ticks == 0 ? null : new DateTime(ticks, DateTimeKind.Utc);
            }
        }

        //==========================================
        // Building
        //==========================================

        /// <summary>
        /// The first call builds (or loads) the index.  Later calls return at once while the
        /// index is fresh and nothing has been marked stale.
        /// </summary>
        public Task EnsureBuiltAsync(CancellationToken ct = default(CancellationToken)) {
            // A lock-free fast path, so frequent callers with a fresh index never contend for
            // _buildLock.
            if (IsFresh()) return Task.CompletedTask;

            Task build;
            lock (_buildLock) {
                ThrowIfDisposed();

                // A running build is joined rather than duplicated. A new incremental build starts
                // only when none is running.
                if (_buildTask == null || _buildTask.IsCompleted) {
                    if (IsFresh()) return Task.CompletedTask;    // Another build finished while this call waited for the lock.

                    StartBuild(full: false, previous: null);
                }

                build = _buildTask;
            }

            // The caller's token cancels only this wait; the build itself keeps running.
            // WaitForBuildAsync also follows any build that replaces this one while waiting.
            return WaitForBuildAsync(build, ct);
        }

        /// <summary>Forget the saved index and read every file again; for an index that has gone strange.</summary>
        public Task RebuildAsync(CancellationToken ct = default(CancellationToken)) {
            Task build;

            lock (_buildLock) {
                ThrowIfDisposed();

                // The running build gets cancelled, and the new full build first awaits it. Only
                // then does it delete the saved file and clear the in-memory entries, so the two
                // builds never overlap.
                _buildCts?.Cancel();

                // Queue behind the build being cancelled.
                StartBuild(full: true, previous: _buildTask);
                build = _buildTask;
            }

            return WaitForBuildAsync(build, ct);
        }

        /// <summary>The library files changed; the next check of the index will rebuild it.</summary>
        public void MarkStale() => Interlocked.Increment(ref _staleGeneration);

        /// <summary>
        /// Marks the index stale and schedules a rebuild after a short delay.  It returns at once:
        /// it postpones the rebuild rather than performing it.
        /// </summary>
        public void RefreshSoon(TimeSpan? delay = null) {
            try {
                // Marking stale comes first, so even if scheduling fails or returns early below,
                // the next EnsureBuiltAsync sees the index as not fresh.
                MarkStale();

                // Nothing built yet: the next EnsureBuiltAsync builds it, and it will notice.
                if (_state == PlayIndexState.NotBuilt && !IsBuildRunning()) return;

                // Null means five seconds, and a negative delay is treated as zero.
                var interval = delay ?? DefaultRefreshDelay;
                if (interval < TimeSpan.Zero) interval = TimeSpan.Zero;

                lock (_refreshLock) {
                    if (_disposed) return;

                    // Each call pushes the due time out to now plus the delay, but never earlier
                    // than a pending one. Example: with a refresh pending for 8 s from now, a call
                    // asking for 1 s keeps the 8 s time, while a call asking for 10 s moves it to
                    // 10 s.
                    var due = DateTime.UtcNow + interval;
                    if (_refreshTimer != null && _refreshDueUtc > due) due = _refreshDueUtc;    // A callback never moves it earlier.

                    _refreshDueUtc = due;

                    if (_refreshTimer == null) {
                        // Created disarmed and with no period, so it fires once each time Change
                        // arms it.
                        _refreshTimer = new Timer(OnRefreshTimer, null, Timeout.Infinite, Timeout.Infinite);
                    }

                    _refreshTimer.Change(DueIn(due), Timeout.Infinite);
                }

            } catch (Exception ex) {
                // RefreshSoon never throws; a scheduling failure only logs a warning.
                _log.Warning("Play index: could not schedule a refresh. " + ex.Message);
            }
        }

        /// <summary>
        /// Dispose marks the service disposed and cancels the build under the build lock, then
        /// stops the timer. It does not wait for the build; a cancelled build ends through its
        /// OperationCanceledException path. A second call returns at once.
        /// </summary>
        public void Dispose() {
            lock (_buildLock) {
                if (_disposed) return;
                _disposed = true;
                _buildCts?.Cancel();
            }

            lock (_refreshLock) {
                _refreshTimer?.Dispose();
                _refreshTimer = null;
            }
        }

        //==========================================
        // Queries (answered from _index)
        //==========================================

        public IReadOnlyList<PlaySearchHit>            Search(string query, int top = 40, IReadOnlyCollection<string> libraryRoots = null)
            => _index?.Search(query, top, libraryRoots) ?? NoHits;

        /// <summary>
        /// Like Search, each query answers from the current snapshot and returns an empty result
        /// instead of throwing when no index has been published yet.
        /// </summary>
        public IReadOnlyList<PlaySearchHit>            MatchName(string playName, IDictionary<string, string> fields, int top = 15, IReadOnlyCollection<string> libraryRoots = null)
            => _index?.MatchName(playName, fields, top, libraryRoots) ?? NoHits;

        /// <summary>
        /// The filter uses the column types loaded together with the published index, so types and
        /// data match.
        /// </summary>
        public IReadOnlyList<string>                   ApplyFilter(PlayDataFilter filter)
            => _index?.Filter(filter, _columnTypes) ?? new List<string>();

        /// <summary>
        /// The default cap equals VocabularyCap, so the usual call returns the vocabulary
        /// precomputed at build time. Any other cap, such as 50, recomputes it from the index on
        /// every call.
        /// </summary>
        public IReadOnlyList<ColumnVocabulary>         GetVocabulary(int maxValuesPerField = 254)
            => maxValuesPerField == VocabularyCap ? _vocabulary : (_index?.GetVocabulary(maxValuesPerField) ?? new List<ColumnVocabulary>().AsReadOnly());

        /// <summary>
        /// Null when no index exists or the path is not indexed.
        /// </summary>
        public PlayFileIndex                           GetFile(string filePath)
            => _index?.Get(filePath);

        /// <summary>
        /// Turns an indexed file into a compact summary: at most 10 page names, at most 30 fields,
        /// each value trimmed and cut to 80 characters. Returns null for a file that is not in the
        /// index.
        /// </summary>
        public LibraryFile ToLibraryFile(string filePath, string id) {
            var file = GetFile(filePath);
            if (file == null) return null;

            var result = new LibraryFile {
                Id     = id,
                Name   = file.FileName ?? Path.GetFileNameWithoutExtension(file.FilePath),
                Folder = file.RelativeFolder ?? string.Empty
            };

            var canonical = new List<KeyValuePair<string, string>>();
            var custom    = new List<KeyValuePair<string, string>>();
            // Keys are compared case-insensitively, so two keys that differ only in case count as
            // one field.
            var seen      = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var page in file.Pages) {
                // The page cap is checked per page, so pages past the tenth still contribute their
                // fields.
                if (!string.IsNullOrWhiteSpace(page.PageName) && result.Pages.Count < MaxPages) {
                    result.Pages.Add(page.PageName.Trim());
                }

                foreach (var field in page.PlayDataFields) {
                    if (string.IsNullOrWhiteSpace(field.Value)) continue;
                    // Keys and values that LibraryWireFields marks as internal or as ids stay out
                    // of the summary.
                    if (LibraryWireFields.IsInternalKey(field.Key) || LibraryWireFields.IsIdValue(field.Value)) continue;

                    // A field whose display name is a canonical name is stored under that name, so
                    // different raw keys that map to the same canonical name merge and the first
                    // one wins. Any other field keeps its raw key.
                    var displayName = PlayDataFieldNormalizer.GetDisplayName(field.Key);
                    var isCanonical = CanonicalNames.Contains(displayName);
                    var key         = isCanonical ? displayName : field.Key;

                    // The same field on two pages is one field; the first value wins, as it does on a page.
                    if (!seen.Add(key)) continue;

                    var value = field.Value.Trim();
                    // Example: a 100-character value keeps its first 80 characters.
                    if (value.Length > MaxFieldValueLength) value = value.Substring(0, MaxFieldValueLength);

                    (isCanonical ? canonical : custom).Add(new KeyValuePair<string, string>(key, value));
                }
            }

            // The fields a person searches by go ahead of a column set's own headers.
            foreach (var field in canonical.Concat(custom).Take(MaxFields)) {
                // The cap of 30 is applied after canonical fields are put first. With 25 canonical
                // and 10 custom fields, all 25 canonical and the first 5 custom ones are kept.
                result.Fields[field.Key] = field.Value;
            }

            return result;
        }

        //==========================================
        // State, scheduling and cancellation
        //==========================================

        private bool IsFresh() {
            // Fresh needs all three: state Ready, no MarkStale since the published build's
            // generation, and a successful build within ten minutes. A snapshot loaded from disk
            // sets Ready but no build time, so it never counts as fresh.
            var built = Interlocked.Read(ref _lastRefreshTicks);
            return _state == PlayIndexState.Ready
                   && Volatile.Read(ref _staleGeneration) == Volatile.Read(ref _builtGeneration)
                   && built != 0 && (DateTime.UtcNow - new DateTime(built, DateTimeKind.Utc)) < FreshFor;
        }

        private void ThrowIfDisposed() {
            // Called under _buildLock by the build entry points, so it is checked against the same
            // flag Dispose sets under that lock.
            if (_disposed) throw new ObjectDisposedException(nameof(PlayLibraryIndexService));
        }

        private bool IsBuildRunning() { lock (_buildLock) { return _buildTask != null && !_buildTask.IsCompleted; } }

        /// <summary>
        /// Rounds up to whole milliseconds and never goes below zero. Example: 1.2 ms left gives 2,
        /// and a past due time gives 0.
        /// </summary>
        private static long DueIn(DateTime dueUtc)
            => Math.Max(0L, (long) Math.Ceiling((dueUtc - DateTime.UtcNow).TotalMilliseconds));


        /// <summary>
        /// A callback that fires up to 20 ms early runs the refresh, instead of re-arming the timer
        /// for a tiny remainder.
        /// </summary>
        private static readonly long RefreshTimerSlackMs = 20;


        /// <summary>
        /// Runs on a thread-pool thread. It checks the due time again because RefreshSoon may have
        /// pushed it later after this callback was queued.
        /// </summary>
        private void OnRefreshTimer(object state) {
            lock (_refreshLock) {
                if (_disposed || _refreshTimer == null) return;

                // A watcher may have postponed the rebuild while this callback was due.
                var remaining = DueIn(_refreshDueUtc);
                if (remaining > RefreshTimerSlackMs) {
                    _refreshTimer.Change(remaining, Timeout.Infinite);
                    return;
                }

                // The timer is disposed and cleared under the lock, so the next RefreshSoon
                // creates a new one. The refresh starts after the lock is released, so no build
                // work runs inside _refreshLock.
                _refreshTimer.Dispose();
                _refreshTimer = null;
            }

            // Not awaited. The method catches its own exceptions, so nothing escapes onto the
            // timer thread.
            RunScheduledRefreshAsync();
        }

        private async Task RunScheduledRefreshAsync() {
            try {
                // A build already running may have started before the change; check again once it ends.
                var joined = IsBuildRunning();

                await EnsureBuiltAsync().ConfigureAwait(false);
                if (joined) await EnsureBuiltAsync().ConfigureAwait(false);

            } catch (ObjectDisposedException) {
                // The index was disposed first.

            } catch (Exception ex) {
                _log.Warning("Play index: scheduled refresh failed. " + ex.Message);
            }
        }

        /// <summary>
        /// Both callers hold _buildLock, which this method needs because it replaces _buildTask and
        /// _buildCts together. The new token source belongs to this build alone.
        /// </summary>
        private void StartBuild(bool full, Task previous) {
            var cts    = new CancellationTokenSource();
            var oldCts = _buildCts;

            _buildCts  = cts;
            _buildTask = Task.Run(async () => {
                if (previous != null) {
                    // The previous build handles its own failures, so only its completion matters
                    // here.
                    try { await previous.ConfigureAwait(false); } catch { }
                }

                // The old token source is disposed only after the previous build has ended,
                // because that build may still be checking its token until then.
                oldCts?.Dispose();

                if (full) {
                    // After a full rebuild is cancelled, the next incremental build finds no saved
                    // file and reads every file again. Clearing _savedRoots makes Build's save
                    // check true, so the rebuilt index gets written even if no file changed.
                    try { PlayIndexPersistence.Delete(_rootPath); }
                    catch (Exception ex) { _log.Warning("Play index: could not delete the saved index. " + ex.Message); }

                    _entries    = null;
                    _savedRoots = null;
                }

                // Build catches all of its own exceptions, so waiters see this task complete
                // normally. The outcome shows in State and LastError.
                Build(full, cts.Token);
            });
        }

        /// <summary>
        /// After the awaited build ends, a newer build may have replaced it, for example a rebuild
        /// queued behind it. The loop then waits for that one too, and stops when the current task
        /// is the one just awaited, is finished, or is absent.
        /// </summary>
        private async Task WaitForBuildAsync(Task build, CancellationToken ct) {
            while (true) {
                await WaitWithCancellation(build, ct).ConfigureAwait(false);

                Task next;
                lock (_buildLock) next = _buildTask;

                if (next == null || ReferenceEquals(next, build) || next.IsCompleted) return;
                build = next;
            }
        }

        /// <summary>
        /// Races the task against a completion source tied to the token. Cancelling throws for this
        /// caller only. RunContinuationsAsynchronously keeps the waiting code from running inline
        /// on the thread that cancels the token.
        /// </summary>
        private static async Task WaitWithCancellation(Task task, CancellationToken ct) {
            if (ct.CanBeCanceled && !task.IsCompleted) {
                var cancelled = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                using (ct.Register(() => cancelled.TrySetResult(true))) {
                    if (!ReferenceEquals(await Task.WhenAny(task, cancelled.Task).ConfigureAwait(false), task)) throw new OperationCanceledException(ct);
                }
            }

            await task.ConfigureAwait(false);
        }

        private void Build(bool full, CancellationToken ct) {
            // Captured before listing, so any MarkStale from here on leaves the published index
            // stale.
            var generation = Volatile.Read(ref _staleGeneration);
            var stopwatch  = Stopwatch.StartNew();

            // Resets the progress throttle, so the first progress event of this build is always
            // raised.
            Interlocked.Exchange(ref _lastProgressTimestamp, 0);

            try {
                var libraries = GetLibraries();

                // Step 1: start from the saved index unless this is a rebuild.
                var saved = full ? new Dictionary<string, PersistedIndexEntry>(StringComparer.OrdinalIgnoreCase) : _entries;
                // Entries that recorded a read error are reused only by incremental builds working
                // from memory. A full build or a fresh load from disk reads those files again.
                var retryErrors = full;

                if (saved == null) {
                    // Loading is reported only while nothing is searchable; a published index
                    // stays Ready during a refresh.
                    if (!HasIndex) SetState(PlayIndexState.Loading);

                    var persisted = PlayIndexPersistence.Load(_rootPath, _log, _legacyRootPath);
                    saved      = ToDictionary(persisted?.Entries);
                    _savedRoots = persisted != null ? RootSet(persisted.Roots) : null;
                    retryErrors = true;     // A file the last build could not read is tried again.

                    // Publish the saved index so it can be searched while this build runs.
                    if (!HasIndex && saved.Count > 0) PublishLoaded(saved.Values, libraries);
                }

                // Building is reported only for a first build or a full rebuild. Once a snapshot
                // is published, an incremental refresh leaves the state at Ready.
                if (!HasIndex || full) SetState(PlayIndexState.Building);

                // Step 2: list the library folder trees.
                var skippedTooLong = 0;
                // The path set is shared across libraries, so a file reachable from two roots,
                // such as nested ones, is indexed once, under the first library that lists it.
                var found = new List<FoundFile>();
                var foundPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                foreach (var library in libraries) {
                    CollectFiles(library, found, foundPaths, ref skippedTooLong, ct);
                }

                // Step 3: keep entries still current; read the rest.
                var entries = new List<PersistedIndexEntry>(found.Count);
                var toRead  = new List<FoundFile>();
                var restamped = 0;

                foreach (var file in found) {
                    PersistedIndexEntry entry;

                    // An entry is reused when it exists for this path, its timestamp and length
                    // still match, and neither the retry rule nor the content-skip rule asks for a
                    // new read.
                    if (saved.TryGetValue(file.Path, out entry) && CanReuse(entry, file, retryErrors)) {
                        // Restamp returns a new object only when the file's library or folder has
                        // changed. Those changes are counted so the saved index gets updated.
                        var current = Restamp(entry, file);
                        if (!ReferenceEquals(current, entry)) restamped++;
                        entries.Add(current);
                    } else {
                        toRead.Add(file);
                    }
                }

                var reused   = entries.Count;
                // Counts saved paths not found in this listing, such as deleted files or files of
                // a library no longer configured. A full build starts empty, so its count is zero.
                var removed  = saved.Keys.Count(path => !foundPaths.Contains(path));

                // Step 4: read, in parallel.
                entries.AddRange(ReadFiles(toRead, ct));
                ct.ThrowIfCancellationRequested();

                // Step 5: build the index and its vocabulary; save it if anything changed.
                var index        = new PlayLexicalIndex(entries.Select(e => e.File));
                var columnTypes  = LoadColumnTypes();
                var vocabulary   = index.GetVocabulary(VocabularyCap);

                var rootSet = RootSet(libraries.Select(l => l.Path));
                var builtUtc = DateTime.UtcNow;

                // Saving happens when any file was read, removed or restamped, or when the set of
                // roots changed. Example: adding an empty library changes only the roots, and that
                // alone triggers a save.
                var save = toRead.Count > 0 || removed > 0 || restamped > 0 || (_savedRoots == null || !_savedRoots.SetEquals(rootSet));
                if (save) {
                    try {
                        PlayIndexPersistence.Save(_rootPath, new PersistedIndex {
                            BuiltUtc = builtUtc,
                            Roots    = libraries.Select(l => l.Path).ToList(),
                            Entries  = entries
                        });

                        // Updated only after a successful save, so a failed save is tried again by
                        // the next build.
                        _savedRoots = rootSet;

                    } catch (Exception ex) {
                        _log.Warning("Play index: could not save the index. " + ex.Message);
                    }
                }

                var skippedContent = entries.Count(e => e.File.ContentSkipped);

                // Step 6: publish.  The index, its vocabulary and its column types go together.
                Volatile.Write(ref _builtGeneration, generation);
                _columnTypes = columnTypes;
                _vocabulary  = vocabulary;
                // Queries already running keep the old snapshot; new queries see this one.
                Interlocked.Exchange(ref _index, index);
                // This becomes the starting point for the next incremental build.
                _entries              = ToDictionary(entries);
                _skippedTooLong       = skippedTooLong;
                _skippedContent       = skippedContent;
                _lastError            = null;

                Interlocked.Exchange(ref _lastBuiltTicks, builtUtc.Ticks);
                Interlocked.Exchange(ref _lastRefreshTicks, builtUtc.Ticks);

                _log.Information(
                    $"Play index: {index.FileCount} files in {libraries.Count} libraries " +
                    $"({reused} reused, {toRead.Count} read, {removed} removed, {skippedTooLong} skipped as too long, " +
                    $"{skippedContent} indexed by name only as cloud-only or over {MaxContentReadBytes / 1048576} MB, " +
                    $"{(save ? "saved" : "nothing to save")}) in {stopwatch.ElapsedMilliseconds} ms.");

                // Ready is raised only after everything is published, so a StateChanged listener
                // already sees the new index.
                SetState(PlayIndexState.Ready);

            } catch (OperationCanceledException) {
                // Leave the index that was already published, if any.
                SetState(HasIndex ? PlayIndexState.Ready : PlayIndexState.NotBuilt);

            } catch (Exception ex) {
                // A failure keeps any published index and reports Ready; Failed is reported only
                // when nothing can be searched. No build time or generation is recorded, so the
                // next EnsureBuiltAsync tries again.
                _lastError = ex.Message;
                _log.Warning("Play index: build failed. " + ex.Message);
                SetState(HasIndex ? PlayIndexState.Ready : PlayIndexState.Failed);
            }
        }

        /// <summary>
        /// True once any snapshot is published, loaded or built.
        /// </summary>
        private bool HasIndex => _index != null;

        // Answer searches from the saved index, for the libraries present, before their folders
        // have been listed.  The complete build replaces this whole snapshot.
        private void PublishLoaded(IEnumerable<PersistedIndexEntry> entries, List<LibraryRoot> libraries) {
            // Saved entries are kept only for libraries configured now, compared through RootKey,
            // so files of a removed library do not turn up in early searches.
            var roots = RootSet(libraries.Select(l => l.Path));

            var index = new PlayLexicalIndex(entries
                .Where(e => roots.Contains(PlayLexicalIndex.RootKey(e.File.LibraryRoot)))
                .Select(e => e.File));

            _columnTypes = LoadColumnTypes();
            _vocabulary  = index.GetVocabulary(VocabularyCap);
            Interlocked.Exchange(ref _index, index);
            SetState(PlayIndexState.Ready);
        }

        private static bool CanReuse(PersistedIndexEntry entry, FoundFile file, bool retryErrors) {
            // IsEntryCurrent decides, from the recorded timestamp and length, whether the saved
            // entry still matches the file on disk.
            if (entry?.File == null || !PlayIndexPersistence.IsEntryCurrent(entry, file.LastWriteTimeUtc, file.Length)) return false;
            // Retrying applies only to entries with a recorded read error; a clean entry stays
            // reusable.
            if (retryErrors && entry.File.HasError) return false;

            // A file indexed by name only is read again once it is safe to read.
            if (entry.File.ContentSkipped && !SkipContent(file)) return false;

            return true;
        }

        /// <summary>
        /// Returning the same instance signals no change, and the caller detects that by reference.
        /// Otherwise the fields are set on a copy made by ShallowCopy, not on the saved entry.
        /// </summary>
        private static PersistedIndexEntry Restamp(PersistedIndexEntry entry, FoundFile file) {
            PlayFileIndex current = entry.File;
            if (current.LibraryRoot == file.Root
                && current.LibraryName == file.LibraryName
                && current.RelativeFolder == file.RelativeFolder) return entry;

            PlayFileIndex updated = current.ShallowCopy();
            updated.LibraryRoot = file.Root;
            updated.LibraryName = file.LibraryName;
            updated.RelativeFolder = file.RelativeFolder;

            return new PersistedIndexEntry {
                LastWriteTimeUtc = entry.LastWriteTimeUtc,
                Length = entry.Length,
                File = updated
            };
        }

        /// <summary>
        /// Skips content for a file that carries the offline attribute or either recall attribute,
        /// or that is over 200 MB. Example: a 300 MB local file is indexed by name only.
        /// </summary>
        private static bool SkipContent(FoundFile file) {
            return (file.Attributes & (FileAttributes.Offline | RecallOnOpen | RecallOnDataAccess)) != 0
                   || file.Length > MaxContentReadBytes;
        }

        //==========================================
        // Listing the library folder trees
        //==========================================

        /// <summary>
        /// The roots to list.  One that does not exist is ignored; a root
        /// listed twice, with a slash or with different case, is listed once.
        /// </summary>
        private List<LibraryRoot> GetLibraries() {
            // Each root is trimmed and normalized by TrimRoot before the case-insensitive
            // duplicate check. A null provider result counts as no libraries.
            var result = new List<LibraryRoot>();
            var seen   = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var library in _libraries() ?? Enumerable.Empty<JALRITECLibrary>()) {
                if (library == null || string.IsNullOrWhiteSpace(library.Path)) continue;

                var path = TrimRoot(library.Path.Trim());
                if (!seen.Add(path)) continue;

                bool exists;
                // An exception from Directory.Exists counts as a missing folder, so that library
                // is skipped rather than failing the build.
                try { exists = Directory.Exists(path); } catch (Exception) { exists = false; }

                if (!exists) {
                    _log.Debug("Play index: library folder not found, skipped: " + path);
                    continue;
                }

                // Without a configured name, the last folder name of the root is used.
                var name = string.IsNullOrWhiteSpace(library.Name) ? Path.GetFileName(path) : library.Name;
                result.Add(new LibraryRoot { Path = path, Name = name });
            }

            return result;
        }

        /// <summary>
        /// Walks the tree depth-first with an explicit stack instead of recursion. A folder that
        /// cannot be listed is skipped together with its subtree, and the walk goes on.
        /// Cancellation is checked once per folder.
        /// </summary>
        private void CollectFiles(LibraryRoot library, List<FoundFile> found, HashSet<string> foundPaths, ref int skippedTooLong, CancellationToken ct) {
            var stack = new Stack<string>();
            stack.Push(library.Path);

            while (stack.Count > 0) {
                ct.ThrowIfCancellationRequested();

                var directory = stack.Pop();
                List<string> files;
                List<string> folders;

                try {
                    // Materialized inside the try, so enumeration errors are caught here rather
                    // than later during iteration.
                    files   = Directory.EnumerateFiles(directory).ToList();
                    folders = Directory.EnumerateDirectories(directory).Where(IsListable).ToList();

                } catch (Exception ex) when (ex is UnauthorizedAccessException || ex is PathTooLongException || ex is IOException || ex is System.Security.SecurityException) {
                    _log.Debug("Play index: folder skipped: " + directory, ex.Message);
                    continue;
                }

                // One relative folder, with forward slashes, serves every file in this directory.
                var relative = RelativeFolder(library.Path, directory);

                foreach (var file in files) {
                    AddFile(library, file, relative, found, foundPaths, ref skippedTooLong);
                }

                // Pushed in reverse, so the subfolders are listed in their listed order.
                for (var i = folders.Count - 1; i >= 0; i--) {
                    stack.Push(folders[i]);
                }
            }
        }

        /// <summary>
        /// A file is skipped when it has an empty name, a name starting with a tilde, an extension
        /// outside IndexedExtensions, or a path too long to use. Only the too-long case is counted.
        /// </summary>
        private void AddFile(LibraryRoot library, string path, string relativeFolder, List<FoundFile> found, HashSet<string> foundPaths, ref int skippedTooLong) {
            try {
                var name = Path.GetFileName(path);
                if (string.IsNullOrEmpty(name) || name.StartsWith("~")) return;

                if (!IndexedExtensions.Contains(Path.GetExtension(name))) return;

                if (PathLimits.IsFileTooLong(path)) {
                    skippedTooLong += 1;
                    _log.Debug("Play index: path too long, skipped: " + path);
                    return;
                }

                // A duplicate path returns before FileInfo is read, so it is neither listed nor
                // counted twice.
                if (!foundPaths.Add(path)) return;

                // Timestamp, length and attributes are taken here, once. Timestamp and length
                // become the key that decides reuse on later builds.
                var info = new FileInfo(path);
                found.Add(new FoundFile {
                    Path        = path,
                    Root        = library.Path,
                    LibraryName = library.Name,
                    RelativeFolder = relativeFolder,
                    LastWriteTimeUtc = info.LastWriteTimeUtc,
                    Length      = info.Length,
                    Attributes  = info.Attributes
                });

            } catch (PathTooLongException) {
                skippedTooLong += 1;
                _log.Debug("Play index: path too long, skipped: " + path);

            } catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Security.SecurityException) {
                _log.Debug("Play index: file skipped: " + path, ex.Message);
            }
        }

        /// <summary>
        /// Reads the new and changed files, in parallel.
        /// </summary>
        private PersistedIndexEntry[] ReadFiles(List<FoundFile> toRead, CancellationToken ct) {
            // Each result goes into its own slot, so parallel writes need no lock and the order
            // matches toRead. An empty list returns an empty array at once.
            var results = new PersistedIndexEntry[toRead.Count];
            if (toRead.Count == 0) return results;

            var done = 0;
            var options = new ParallelOptions {
                MaxDegreeOfParallelism = Math.Min(4, Environment.ProcessorCount),
                CancellationToken      = ct
            };

            Parallel.For(0, toRead.Count, options, i => {
                var file = toRead[i];
                PlayFileIndex result;

                if (SkipContent(file)) {
                    // Cloud-only and very large files are indexed by name only; reading them
                    // would download them in full.
                    result = new PlayFileIndex { ContentSkipped = true };
                } else {
                    try {
                        // A null from the reader gives an empty entry. Either way the file stays
                        // findable by name.
                        result = _reader.Read(file.Path) ?? new PlayFileIndex();
                    } catch (Exception ex) {
                        // Indexed by name alone.
                        result = new PlayFileIndex { Error = ex.Message };
                    }

                    // Entries with an error are kept, and the next full rebuild or load from disk
                    // reads those files again.
                    if (result.HasError) _log.Debug("Play index: could not read " + file.Path + ", indexed by name only.", result.Error);
                }

                // These values come from the listing and overwrite anything the reader set, so
                // path, name, library and timestamps always match the file found on disk. The
                // extension is lower-cased.
                result.FilePath         = file.Path;
                result.FileName         = Path.GetFileNameWithoutExtension(file.Path);
                result.Extension        = Path.GetExtension(file.Path).ToLowerInvariant();
                result.LibraryRoot      = file.Root;
                result.LibraryName      = file.LibraryName;
                result.RelativeFolder   = file.RelativeFolder;
                result.LastWriteTimeUtc = file.LastWriteTimeUtc;
                result.Length           = file.Length;

                results[i] = new PersistedIndexEntry {
                    LastWriteTimeUtc = file.LastWriteTimeUtc,
                    Length           = file.Length,
                    File             = result
                };

                // The counter is raised atomically across threads; RaiseProgress decides whether
                // an event is actually raised.
                RaiseProgress(Interlocked.Increment(ref done), toRead.Count, file.Path);
            });

            return results;
        }

        /// <summary>Read again on every build, so a changed column setup needs nothing more than a rebuild.</summary>
        private IReadOnlyDictionary<string, JALRITECColumnSet.JALRITECColumnTypes> LoadColumnTypes() {
            // Column types are keyed by template item name, case-insensitively, and the first
            // column set naming an item wins. A provider exception yields an empty map, and the
            // build continues without types.
            var result = new Dictionary<string, JALRITECColumnSet.JALRITECColumnTypes>(StringComparer.OrdinalIgnoreCase);

            IList<JALRITECColumnSet> columnSets;
            try {
                columnSets = _columnSets()?.ToList();
            } catch (Exception ex) {
                _log.Warning("Play index: could not read the column sets. " + ex.Message);
                return result;
            }

            foreach (var columnSet in columnSets ?? Enumerable.Empty<JALRITECColumnSet>()) {
                if (columnSet?.Columns == null) continue;

                foreach (var column in columnSet.Columns) {
                    var name = column?.TemplateItemName;
                    if (!string.IsNullOrEmpty(name) && !result.ContainsKey(name)) result[name] = column.ColumnType;
                }
            }

            return result;
        }

        /// <summary>
        /// Entries without a file path are dropped, and only the first entry for a path is kept.
        /// </summary>
        private static Dictionary<string, PersistedIndexEntry> ToDictionary(IEnumerable<PersistedIndexEntry> entries) {
            var result = new Dictionary<string, PersistedIndexEntry>(StringComparer.OrdinalIgnoreCase);

            foreach (var entry in entries ?? Enumerable.Empty<PersistedIndexEntry>()) {
                var path = entry?.File?.FilePath;
                if (!string.IsNullOrEmpty(path) && !result.ContainsKey(path)) result[path] = entry;
            }

            return result;
        }

        /// <summary>
        /// Roots are normalized with PlayLexicalIndex.RootKey and compared case-insensitively, so
        /// saved and current roots compare like for like.
        /// </summary>
        private static HashSet<string> RootSet(IEnumerable<string> roots)
            => new HashSet<string>((roots ?? Enumerable.Empty<string>()).Select(PlayLexicalIndex.RootKey), StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Ordinary folders are always listed. A reparse-point folder is listed only when it is
        /// neither hidden nor system. If the attributes cannot be read, the folder counts as
        /// listable, and any listing error then skips it in CollectFiles.
        /// </summary>
        private static bool IsListable(string folder) {
            try {
                var attributes = File.GetAttributes(folder);
                return !attributes.HasFlag(FileAttributes.ReparsePoint) || (!attributes.HasFlag(FileAttributes.Hidden) && !attributes.HasFlag(FileAttributes.System));
            } catch (Exception) {
                return true;
            }
        }

        /// <summary>
        /// Example: "D:\Plays\" becomes "D:\Plays". "D:\" trims to "D:" and gets its backslash
        /// back, so a drive root still names the root.
        /// </summary>
        private static string TrimRoot(string path) {
            var trimmed = path.TrimEnd('\\', '/');
            return trimmed.EndsWith(":") ? trimmed + "\\" : trimmed;
        }

        /// <summary>
        /// Example: root "D:\Plays" and folder "D:\Plays\Sales\North" give "Sales/North". The root
        /// itself gives an empty string, and so does a folder outside the root.
        /// </summary>
        private static string RelativeFolder(string root, string folder) {
            if (!folder.StartsWith(root, StringComparison.OrdinalIgnoreCase)) return string.Empty;
            return folder.Substring(root.Length).Trim('\\', '/').Replace('\\', '/');
        }

        /// <summary>
        /// Listener exceptions are logged, so a failing handler cannot fail the build. The event is
        /// raised on whichever thread called SetState.
        /// </summary>
        private void SetState(PlayIndexState state) {
            _state = state;

            try { StateChanged?.Invoke(this, EventArgs.Empty); } catch (Exception ex) {
                _log.Warning("Play index: a state listener failed. " + ex.Message);
            }
        }

        /// <summary>
        /// An intermediate event is dropped when it comes within 100 ms of the last one.
        /// CompareExchange lets only one thread claim each interval. The event where the count
        /// reaches the total is always raised.
        /// </summary>
        private void RaiseProgress(int current, int total, string currentFile) {
            var timestamp = Stopwatch.GetTimestamp();
            var previous = Interlocked.Read(ref _lastProgressTimestamp);

            if (current < total) {
                if (previous != 0 && timestamp - previous < ProgressIntervalTicks) return;
                if (Interlocked.CompareExchange(ref _lastProgressTimestamp, timestamp, previous) != previous) return;
            } else {
                Interlocked.Exchange(ref _lastProgressTimestamp, timestamp);
            }

            try { ProgressChanged?.Invoke(this, new PlayIndexProgressEventArgs { Current = current, Total = total, CurrentFile = currentFile }); }
            catch (Exception ex) { _log.Warning("Play index: a progress listener failed. " + ex.Message); }
        }

        //==========================================
        // Constants and local types
        //==========================================

        private const int VocabularyCap = 254;

        // Files larger than this are indexed by name only.
        public const long MaxContentReadBytes = 200L * 1024 * 1024;

        // Cloud placeholder attributes that FileAttributes does not name.
        private const FileAttributes RecallOnDataAccess = ((FileAttributes) 0x00400000);
        /// <summary>
        /// Both recall attributes are used only by SkipContent.
        /// </summary>
        private const FileAttributes RecallOnOpen       = ((FileAttributes) 0x00040000);

        /// <summary>
        /// These caps apply only to ToLibraryFile summaries.
        /// </summary>
        private const int MaxPages              = 10;
        private const int MaxFields             = 30;
        private const int MaxFieldValueLength   = 80;

        /// <summary>
        /// Only files with these two extensions, in any case, are listed.
        /// </summary>
        private static readonly HashSet<string> IndexedExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            ".pptx", ".vsdx"
        };

        /// <summary>
        /// A case-insensitive copy, so display names match canonical names regardless of case.
        /// </summary>
        private static readonly HashSet<string> CanonicalNames = new HashSet<string>(PlayDataFieldNormalizer.CanonicalNames, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// One shared, read-only empty result for every query made without an index.
        /// </summary>
        private static readonly IReadOnlyList<PlaySearchHit> NoHits = new List<PlaySearchHit>().AsReadOnly();

        /// <summary>
        /// A configured library after trimming, de-duplication and the existence check.
        /// </summary>
        private sealed class LibraryRoot {
            public string Path;
            public string Name;
        }

        /// <summary>
        /// What the listing found for one file. Timestamp and length decide reuse, and attributes
        /// and length decide whether content is skipped.
        /// </summary>
        private sealed class FoundFile {
            public string   Path;
            public string   Root;
            public string   LibraryName;
            public string   RelativeFolder;
            public DateTime LastWriteTimeUtc;
            public long     Length;
            public FileAttributes Attributes;
        }
    }
}
