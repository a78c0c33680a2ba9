/*
 * Shows archive progress as "prefix (percent%): name" on the waiting service, where name is the
 * last segment of CurrentItem, and drops reports that arrive within the interval after the last
 * one shown.
 */
using MileNor.Core;
using System;

namespace MileNor.Playbook.Archive
{
  /// <summary>Adapts ArchiveProgress onto ServiceRegistry.WaitingService.UpdateMessage, throttled to one update per 250 ms so the label follows progress without flooding the UI thread.</summary>
  internal sealed class WaitingServiceProgress : IProgress<ArchiveProgress>
  {
    private static readonly TimeSpan _interval = TimeSpan.FromMilliseconds(250);
    private readonly string _prefix;
    /// <summary>
    /// MinValue guarantees the first report is always shown.
    /// </summary>
    private DateTime _lastUpdateUtc = DateTime.MinValue;

    public WaitingServiceProgress(string prefix) { _prefix = prefix; }

    public void Report(ArchiveProgress value)
    {
      if (value == null) return;
      DateTime now = DateTime.UtcNow;
      // Dropped reports are not queued; a final report arriving inside the interval is never
      // shown.
      if (now - _lastUpdateUtc < _interval) return;
      _lastUpdateUtc = now;
      // Any exception from the waiting service is swallowed, so a failed label update does not
      // reach the code that reports progress.
      try { ServiceRegistry.WaitingService.UpdateMessage($"{_prefix} ({value.Percent}%): {ShortItem(value.CurrentItem)}"); } catch { }
    }

    private static string ShortItem(string item)
    {
      if (string.IsNullOrEmpty(item)) return string.Empty;
      int separator = item.LastIndexOfAny(new[] { '\\', '/' });
      // C:\a\b.pl gives b.pl. An item with no separator, or one ending in a separator, is shown
      // whole.
      return separator >= 0 && separator < item.Length - 1 ? item.Substring(separator + 1) : item;
    }
  }
}
