/*
 * Writes add-in log records as single-line JSON to a daily text file under
 * ServiceRegistry.AddInEnvironment.AppLogPath and reads such a file back as LogEntry objects.
 * Every Add method funnels into AppendMessage, which tries the daily file and then two numbered
 * overflow files. Each attempt is guarded by a machine-wide named mutex so separate processes do
 * not interleave lines. Write failures are reported to the console through LogFallback instead of
 * being thrown.
 */
using DevExpress.Office.Services;
using MileNor.Core.Interfaces;
using MileNor.Core.Helpers;
using System;
using System.Text.Json;
using System.IO;
using System.Collections.Generic;
using System.Threading;

namespace MileNor.Core.Services
{
    public class AddInLoggingService : IAddInLoggingService
    {
        /// <summary>
        /// D2 pads month and day to two digits, so month 3 becomes "03"; DeserializeLogFile
        /// rebuilds this same name to find today's file.
        /// </summary>
        private const String LogFile = "{0}{1:D2}{2:D2}_Log.txt";
        /// <summary>
        /// Overflow name with the attempt number inserted before the suffix, as "_1_Log.txt" or
        /// "_2_Log.txt".
        /// </summary>
        private const String LogFileCounter = "{0}{1:D2}{2:D2}_{3}_Log.txt";
        /// <summary>
        /// Shared by writer and reader: unindented output keeps one record per line, and the
        /// camelCase policy lets LogEntry match the property names AppendMessage writes.
        /// </summary>
        private static readonly JsonSerializerOptions _jsonOptions = new()
        {
            WriteIndented = false,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        };

        void IAddInLoggingService.AddError(String message, Exception ex, object info)
        {
            this.AppendMessage(message, "Error", ex, info);
        }

        void IAddInLoggingService.AddWarning(String message)
        {   
            this.AppendMessage(message, "Warning");
        }

        void IAddInLoggingService.AddInformation(String message)
        {
            this.AppendMessage(message, "Info");
        }

        void IAddInLoggingService.AddDebug(String message, object info)
        {
            if (!((IAddInLoggingService)this).IsDebugEnabled) return;

            this.AppendMessage(message, "Debug", null, info);
        }

        bool IAddInLoggingService.IsDebugEnabled
        {
            get
            {
                try
                {
                    // A missing settings service, a null Default or any exception while resolving
                    // them all give false, so AddDebug cannot fail here.
                    return ServiceRegistry.TryGet<ISettingsService>(out var settingsService) && settingsService.Default?.DebugLoggingEnabled == true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// For an empty path only the no-counter name is rebuilt, so that day's "_1" and "_2" files
        /// are read only when their path is passed in.
        /// </summary>
        IEnumerable<LogEntry> IAddInLoggingService.DeserializeLogFile(String filePath)
        {
            // If no path specified, use today's log
            if (string.IsNullOrWhiteSpace(filePath))
            {
                var date = DateTime.Now;
                var logName = String.Format(LogFile, date.Year, date.Month, date.Day);
                filePath = Path.Combine(ServiceRegistry.AddInEnvironment.AppLogPath, logName);
            }

            var entries = new List<LogEntry>();

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("Log file not found: " + filePath);
            }

            foreach (var line in File.ReadLines(filePath))
            {
                if (string.IsNullOrWhiteSpace(line))
                    continue;

                try
                {
                    // Each non-blank line is parsed on its own, which relies on AppendMessage
                    // writing exactly one record per line.
                    var entry = JsonSerializer.Deserialize<LogEntry>(line, _jsonOptions);
                    entries.Add(entry);
                }
                catch (JsonException ex)
                {
                    // Skip malformed lines but keep going
                    Console.WriteLine("Invalid JSON line in log file: " + ex.Message);
                }
            }

            return entries;
        }

        /// <summary>
        /// Only IOException, AbandonedMutexException and UnauthorizedAccessException are handled
        /// inside the write loop; other exceptions, and directory errors other than access denial,
        /// propagate to the caller of the Add method.
        /// </summary>
        private void AppendMessage(String message, String messageType, Exception ex = default(Exception), object info = default(object))
        {
            try
            {
                if (!Directory.Exists(ServiceRegistry.AddInEnvironment.AppLogPath))
                {
                    Directory.CreateDirectory(ServiceRegistry.AddInEnvironment.AppLogPath);
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Sandboxed environment (e.g. Protected View): fall back to the console.
                LogFallback("Cannot create log directory (Protected View?): " + ServiceRegistry.AddInEnvironment.AppLogPath);
                return;
            }

            // One timestamp serves both the record's date and the file name, so both name the same
            // day even when the call happens near midnight.
            var now = DateTime.Now;
            // info is serialized to a string first, so the written line holds it as an escaped
            // JSON string, not as a nested object.
            var logMessage = new
            {
                type = messageType,
                date = now,
                app = ServiceRegistry.AddInEnvironment.OfficeApplication,
                version = ServiceRegistry.AddInEnvironment?.AppVersion,
                message,
                exception = ex?.ToString(),
                info = info != null ? JsonSerializer.Serialize(info, _jsonOptions) : null,
            };
            var json = JsonSerializer.Serialize(logMessage, _jsonOptions) + Environment.NewLine;

            // Build the daily log file name (no counter).
            String dailyLogFile = String.Format(AddInLoggingService.LogFile, now.Year, now.Month, now.Day);

            // Attempt to write to the daily file, then to up to two counter-based files.
            for (int attempt = 0; attempt <= 2; attempt++)
            {
                // For attempt 0, use the daily file; otherwise use a counter-based file.
                String logFileName = attempt == 0
                    ? dailyLogFile
                    : String.Format(AddInLoggingService.LogFileCounter, now.Year, now.Month, now.Day, attempt);
                String logFilePath = Path.Combine(ServiceRegistry.AddInEnvironment.AppLogPath, logFileName);

                // Create a named mutex specific to this log file for cross-process synchronization.
                // Global\ scopes it to the machine so processes running as different users still serialize.
                string mutexName = $"Global\\{logFilePath.Replace('\\', '_').Replace(':', '_').Replace('/', '_').Replace('.', '_')}";
                bool createdNew;
                // The name is the full path with '\', ':', '/' and '.' turned into '_', e.g.
                // "C:\Logs\a.txt" gives "Global\C__Logs_a_txt", so only writers of the same file
                // share a mutex; the using declaration disposes it on each loop pass.
                using var mutex = new Mutex(false, mutexName, out createdNew);
                try
                {
                    // A five-second timeout on attempts 0 and 1 moves on to the next counter file.
                    if (mutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        try
                        {
                            // An IOException thrown here first passes the finally that releases
                            // the mutex, then reaches the outer IOException catch.
                            FileHelper.AppendAllTextWithRetry(logFilePath, json, 5, 200);
                            // Success.
                            return;
                        }
                        finally
                        {
                            mutex.ReleaseMutex();
                        }
                    }
                    else
                    {
                        // Could not acquire a lock on this attempt; try the next counter file.
                        if (attempt >= 2)
                        {
                            LogFallback($"Unable to acquire lock for logging to {logFilePath} after {2} attempts.");
                            return;
                        }
                    }
                }
                catch (AbandonedMutexException)
                {
                    // Handle an abandoned mutex gracefully and retry the write.
                    try
                    {
                        // After AbandonedMutexException this thread owns the mutex, so the write
                        // goes ahead and the finally below must release it.
                        FileHelper.AppendAllTextWithRetry(logFilePath, json, 5, 200);
                        return;
                    }
                    catch (IOException ioEx)
                    {
                        // If still locked, try next counter.
                        if (attempt >= 2)
                        {
                            LogFallback($"Failed to write to {logFilePath}: {ioEx.Message}");
                            return;
                        }
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
                catch (IOException ioEx)
                {
                    // If the file is locked, try the next counter file.
                    if (attempt >= 2)
                    {
                        // On attempts 0 and 1 this falls through and the loop tries the next
                        // counter file.
                        LogFallback($"Failed to write to {logFilePath}: {ioEx.Message}");
                        return;
                    }
                }
                catch (UnauthorizedAccessException uaEx)
                {
                    // Access denial ends this record's write at once; no counter file is tried.
                    LogFallback($"Access denied writing to {logFilePath}: {uaEx.Message}");
                    return;
                }
            }
        }

        private static void LogFallback(String errorMessage)
        {
            // Log to console or any fallback mechanism
            Console.WriteLine("Logging Error: " + errorMessage);
        }
    }
}
