using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using MileNor.Core.Interfaces;

namespace MileNor.Core.Helpers;

/// <summary>
/// A point-in-time picture of how close the host process is to running out of memory, plus the
/// reaction to an out-of-memory error wherever one is caught.
///
/// An out-of-memory error is reported as an application restart rather than as the bare
/// runtime error.
///
/// Logging writes only while Debug logging is on.
/// </summary>
public static class ProcessResourceProbe
{
    private const uint GR_GDIOBJECTS = 0;
    private const uint GR_USEROBJECTS = 1;
    private const long MegaByte = 1024L * 1024L;
    private const string UnknownHost = "The Office application";

    // Guards the last logged snapshot so that LogIfGrown's threshold check and the update
    // stay consistent when probes are taken from several threads.
    private static readonly object _lock = new object();
    private static long _lastLoggedPrivateBytes;

    public const string Caption = "Out of memory";

    /// <summary>
    /// Counts the process's GDI or USER objects.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    private static extern uint GetGuiResources(IntPtr hProcess, uint uiFlags);

    /// <summary>
    /// The plain statement that goes with the out-of-memory error. Falls back to a generic name
    /// while the host's registration is unavailable.
    /// </summary>
    public static string Explanation
    {
        get
        {
            var host = HostName;
            return host + " has run out of memory. Save your work, close " + host + " and start it " +
                "again. " + host + " keeps using memory while a playbook is open, so restart it between " +
                "long sessions.";
        }
    }

    /// <summary>
    /// True when any exception in the inner-exception chain, or inside an AggregateException in
    /// that chain, is an OutOfMemoryException.
    /// </summary>
    public static bool IsOutOfMemoryError(System.Exception exception)
    {
        // The chain is followed to its end, because an out-of-memory error is often wrapped by the
        // code that caught it.
        for (var candidate = exception; candidate != null; candidate = candidate.InnerException)
        {
            if (candidate is OutOfMemoryException)
            {
                return true;
            }

            if (candidate is AggregateException aggregate)
            {
                // An AggregateException keeps its errors in InnerExceptions, and InnerException
                // gives only the first, so each one is searched on its own.
                foreach (var inner in aggregate.InnerExceptions)
                {
                    if (IsOutOfMemoryError(inner))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public static string Describe()
    {
        try
        {
            using (var process = System.Diagnostics.Process.GetCurrentProcess())
            {
                // One handle is read once and used for both GUI counts.
                var handle = process.Handle;
                // Each part that can fail has its own guard and gives "?" or "n/a", so one failing
                // counter does not lose the whole line.
                return "private=" + Mb(process.PrivateMemorySize64) +
                       " MB, virtual=" + Mb(process.VirtualMemorySize64) +
                       " MB, workingSet=" + Mb(process.WorkingSet64) +
                       " MB, managed=" + Mb(System.GC.GetTotalMemory(false)) + " MB, " +
                       string.Format("handles={0}, threads={1}, gdi={2}, user={3}, ",
                           process.HandleCount, ThreadCount(process),
                           GuiResources(handle, GR_GDIOBJECTS), GuiResources(handle, GR_USEROBJECTS)) +
                       "visioDocuments=" + VisioDocumentCount() + HiddenVisio();
            }
        }
        catch (System.Exception exception)
        {
            // The probe runs inside error handling, so it returns its failure as text instead of
            // throwing.
            return "resource probe failed: " + exception.Message;
        }
    }

    /// <summary>Writes a snapshot to the add-in log, but only while Debug logging is on.</summary>
    public static void Log(string context)
    {
        if (!IsDebugEnabled)
            return;

        lock (_lock)
        {
            // Log resets the baseline, so the next LogIfGrown measures growth from this snapshot.
            _lastLoggedPrivateBytes = PrivateBytes();
        }

        Write(context);
    }

    /// <summary>
    /// Like Log, but only when private memory has grown by at least the given number of
    /// megabytes since the last logged snapshot - for high-frequency call sites.
    /// </summary>
    public static void LogIfGrown(string context, int thresholdMb = 25)
    {
        if (!IsDebugEnabled)
            return;

        lock (_lock)
        {
            var current = PrivateBytes();
            // Growth is measured against the last logged value, not the last probe; for example
            // with a baseline of 400 MB and a threshold of 25, 424 MB logs nothing and 425 MB
            // logs. A fall in memory also logs nothing.
            if (current - _lastLoggedPrivateBytes < thresholdMb * MegaByte)
                return;

            // The baseline is updated inside the lock so two threads crossing the threshold
            // together do not both log.
            _lastLoggedPrivateBytes = current;
        }

        // Writing happens outside the lock because Describe is slow and calls into COM.
        Write(context);
    }

    private static void Write(string context)
    {
        try
        {
            ServiceRegistry.AddInLogService.AddDebug("Memory " + context + ": " + Describe());
        }
        catch (System.Exception)
        {
            // The log service is down or unregistered; the probe must never fail its caller.
        }
    }

    private static bool IsDebugEnabled
    {
        get
        {
            try
            {
                return ServiceRegistry.IsInitialized && ServiceRegistry.AddInLogService.IsDebugEnabled;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }

    private static string HostName
    {
        get
        {
            try
            {
                var host = ServiceRegistry.IsInitialized
                    ? ServiceRegistry.AddInEnvironment?.OfficeApplication
                    : null;
                // An empty or missing host name falls back to the generic name, so the message
                // always has a subject.
                return string.IsNullOrEmpty(host) ? UnknownHost : host;
            }
            catch (System.Exception)
            {
                return UnknownHost;
            }
        }
    }

    private static long PrivateBytes()
    {
        try
        {
            using (var process = System.Diagnostics.Process.GetCurrentProcess())
            {
                return process.PrivateMemorySize64;
            }
        }
        catch (System.Exception)
        {
            // On failure 0 is returned; as a baseline this makes the next LogIfGrown log, since
            // any real value looks like growth.
            return 0;
        }
    }

    /// <summary>
    /// Whole megabytes, rounded down: 1,572,864 bytes shows as "1".
    /// </summary>
    private static string Mb(long bytes) => (bytes / MegaByte).ToString("N0");

    private static string ThreadCount(System.Diagnostics.Process process)
    {
        try
        {
            // Reading Threads can fail on a process that is changing, so it is guarded apart from
            // the rest.
            return process.Threads.Count.ToString();
        }
        catch (System.Exception)
        {
            return "?";
        }
    }

    private static string GuiResources(IntPtr processHandle, uint flags)
    {
        try
        {
            return GetGuiResources(processHandle, flags).ToString();
        }
        catch (System.Exception)
        {
            return "?";
        }
    }

    /// <summary>
    /// A description of a hidden Visio instance, when the Office application service reports one;
    /// otherwise an empty string.
    /// </summary>
    private static string HiddenVisio()
    {
        try
        {
            if (ServiceRegistry.IsInitialized &&
                ServiceRegistry.TryGet<IOfficeApplicationService>(out var office) &&
                office.TryDescribeHiddenVisio(out var hidden))
            {
                return ", hiddenVisio=[" + hidden + "]";
            }
        }
        catch (System.Exception)
        {
            // The probe must never fail its caller.
        }

        return string.Empty;
    }

    private static string VisioDocumentCount()
    {
        try
        {
            // Visio objects exist only when the host is Visio; other hosts report "n/a" rather
            // than an error.
            if (!ServiceRegistry.IsInitialized || ServiceRegistry.AddInEnvironment?.OfficeApplication != "Visio")
            {
                return "n/a";
            }

            if (!ServiceRegistry.TryGet<IOfficeApplicationService>(out var office) || !office.TryGetVisioApp(out var visio))
            {
                return "?";
            }

            Microsoft.Office.Interop.Visio.Documents documents = null;
            try
            {
                documents = visio.Documents;
                return documents.Count.ToString();
            }
            finally
            {
                // The Documents collection is a COM object, so it is released here rather than
                // left to the finalizer, even when Count throws.
                if (documents != null)
                    Marshal.ReleaseComObject(documents);
            }
        }
        catch (System.Exception)
        {
            return "?";
        }
    }
}
