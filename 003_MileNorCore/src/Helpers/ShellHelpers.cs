/*
 * Returns a display title for a file: the shell's Title property when the file exists and has a
 * non-blank one, otherwise the file name without its extension. The shell is read on an STA
 * thread, either the caller's own or a temporary background thread that the caller blocks on until
 * it ends.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.WindowsAPICodePack.Shell;

namespace MileNor.Core.Helpers
{
    internal static class ShellHelpers
    {
        public static string GetFileTitle(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");

            if (!File.Exists(filePath))
                return Path.GetFileNameWithoutExtension(filePath);

            string value = null;

            // Any failure while reading the shell property sets the value to null, so the name
            // fallback is used instead of an exception.
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                try { using (var shellFile = ShellFile.FromFilePath(filePath)) { value = shellFile.Properties.System.Title?.Value; } }
                catch { value = null; }
            }
            else
            {
                var t = new Thread(() => {
                    try { using (var shellFile = ShellFile.FromFilePath(filePath)) { value = shellFile.Properties.System.Title?.Value; } }
                    catch { value = null; }
                });
                t.IsBackground = true;
                t.SetApartmentState(ApartmentState.STA);
                t.Start();
                t.Join();
            }
            if (string.IsNullOrWhiteSpace(value))
            {
                return Path.GetFileNameWithoutExtension(filePath);
            }
            return value;
        }
    }
}
