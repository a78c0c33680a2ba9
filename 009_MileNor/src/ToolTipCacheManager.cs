/*
 * Caches DevExpress SuperToolTips per library item and disposes each tip when its entry is
 * replaced, removed, expired or cleared. A one-minute timer removes entries unused for more than
 * ten minutes. TryGet resets an entry's clock, so expiry is measured from last access. All access
 * to the dictionary goes through a single lock, because the timer callback runs on a thread-pool
 * thread.
 */
using DevExpress.Utils;
using MileNor.Playbook.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Timers;

public class ToolTipCacheManager : IDisposable
{
    /// <summary>
    /// Maps each item to its tip and the time the entry was last set or read.
    /// </summary>
    readonly Dictionary<ILibraryItem, (SuperToolTip, DateTime)> _cache = new Dictionary<ILibraryItem, (SuperToolTip, DateTime)>();
    readonly TimeSpan _expiration = TimeSpan.FromMinutes(10);
    readonly object _lock = new object();
    readonly System.Timers.Timer _cleanupTimer;

    public ToolTipCacheManager()
    {
        // The interval is in milliseconds, so this is one minute.
        _cleanupTimer = new System.Timers.Timer(60_000);
        _cleanupTimer.Elapsed += CleanupExpired;
        _cleanupTimer.Start();
    }

    /// <summary>
    /// Keys are collected first because removing from a Dictionary while enumerating it throws. For
    /// example, a tip last read at minute 0 is stale once more than ten minutes have passed, and
    /// the next tick after that, at about minute 11, removes it.
    /// </summary>
    void CleanupExpired(object sender, ElapsedEventArgs e)
    {
        lock (_lock)
        {
            var now = DateTime.Now;
            var toRemove = new List<ILibraryItem>();
            foreach (var kvp in _cache)
                if (now - kvp.Value.Item2 > _expiration)
                    toRemove.Add(kvp.Key);
            foreach (var item in toRemove)
                if (_cache.TryGetValue(item, out var tuple))
                {
                    // The cache owns its tips, so an expired tip is disposed as it is dropped.
                    tuple.Item1.Dispose();
                    _cache.Remove(item);
                }
        }
    }

    public bool TryGet(ILibraryItem key, out SuperToolTip tip)
    {
        tip = null;
        if (key == null)
            return false;

        lock (_lock)
        {
            if (_cache.TryGetValue(key, out var tuple))
            {
                // refresh access time
                _cache[key] = (tuple.Item1, DateTime.Now);
                tip = tuple.Item1;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Null keys or tips are ignored. The cache takes ownership of the tip.
    /// </summary>
    public void Set(ILibraryItem key, SuperToolTip tip)
    {
        if (key == null || tip == null) return;
        lock (_lock)
        {
            // dispose old
            Remove(key);
            _cache[key] = (tip, DateTime.Now);
        }
    }

    public void Remove(ILibraryItem key)
    {
        if (key == null) return;
        lock (_lock)
        {
            if (_cache.TryGetValue(key, out var tuple))
            {
                tuple.Item1.Dispose();
                _cache.Remove(key);
            }
        }
    }

    /// <summary>
    /// The timer is stopped before the cache is emptied. A cleanup that is already running waits on
    /// the lock and then finds nothing to remove.
    /// </summary>
    public void Dispose()
    {
        _cleanupTimer.Stop();
        _cleanupTimer.Dispose();
        lock (_lock)
        {
            foreach (var tuple in _cache.Values)
                tuple.Item1.Dispose();
            _cache.Clear();
        }
    }
}
