using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace MileNor.Integrations.Core.Services
{
    /// <summary>
    /// Tells whether Hub Pro is installed on this computer.
    /// </summary>
    public static class HubProInstallation
    {
        /// <summary>
        /// This must match HubProListLink.Scheme; both sides read the same registration.
        /// </summary>
        public const string Scheme = "voltron";

        /// <summary>
        /// The oldest Hub Pro build able to accept another program's export.
        /// </summary>
        public static readonly Version MinimumVersion = new Version(2, 13, 0);

        const string UrlProtocolValue = "URL Protocol";
        const string ClassesPath = @"Software\Classes\" + Scheme;
        const string OpenCommandSuffix = @"\shell\open\command";

        /// <summary>
        /// Reports whether a Hub Pro handler is registered, for any user on this machine.
        /// </summary>
        public static bool IsInstalled()
        {
            // The command text is dropped; only whether a handler was found matters here.
            string command;
            return TryGetHandlerCommand(out command);
        }

        /// <summary>
        /// Looks up the voltron handler, checking every place Hub Pro's installer can put it.
        /// </summary>
        public static bool TryGetHandlerCommand(out string command)
        {
            string source;
            return TryGetHandlerCommand(out command, out source);
        }

        /// <summary>
        /// Looks up the voltron handler and reports the registry view it was found in, for diagnostics.
        /// </summary>
        public static bool TryGetHandlerCommand(out string command, out string source)
        {
            command = null;
            source = null;

            // The order sets priority: a per-user registration is reported ahead of machine-wide
            // ones, and the 64-bit view ahead of the 32-bit one.
            foreach (RegistryProbe probe in Probes)
            {
                if (TryReadCommand(probe.Hive, probe.View, out command))
                {
                    source = probe.Name;
                    return true;
                }
            }

            return false;
        }

        static RegistryProbe[] Probes
        {
            get
            {
                return new[]
                {
                    new RegistryProbe(RegistryHive.CurrentUser, RegistryView.Default, "per user"),
                    new RegistryProbe(RegistryHive.LocalMachine, RegistryView.Registry64, "machine wide (64-bit)"),
                    new RegistryProbe(RegistryHive.LocalMachine, RegistryView.Registry32, "machine wide (32-bit)")
                };
            }
        }

        /// <summary>
        /// Any registry failure, such as denied access, counts as not found rather than reaching
        /// the caller.
        /// </summary>
        static bool TryReadCommand(RegistryHive hive, RegistryView view, out string command)
        {
            command = null;

            try
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, view))
                {
                    // The key existing is not enough: only a protocol handler registration carries this
                    // value, and a stray voltron key without it is not Hub Pro.
                    using (RegistryKey root = baseKey.OpenSubKey(ClassesPath))
                    {
                        if (root == null)
                        {
                            return false;
                        }

                        // The name check is exact, since Array.IndexOf compares strings ordinally.
                        if (Array.IndexOf(root.GetValueNames(), UrlProtocolValue) < 0)
                        {
                            return false;
                        }
                    }

                    using (RegistryKey open = baseKey.OpenSubKey(ClassesPath + OpenCommandSuffix))
                    {
                        // The open command is the key's unnamed default value; a missing key gives
                        // null here and reads as not installed.
                        var value = open?.GetValue(string.Empty) as string;

                        if (string.IsNullOrWhiteSpace(value))
                        {
                            return false;
                        }

                        command = value;
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks both that Hub Pro is present and that it is new enough to take the request.
        /// </summary>
        /// <remarks>
        /// An executable whose version cannot be read does not exclude sending. Only a version that is positively
        /// known to be too old does, and the message names both versions.
        /// </remarks>
        public static bool IsSupported(out Version installed, out string failureReason)
        {
            installed = null;
            failureReason = null;

            string command;
            if (!TryGetHandlerCommand(out command))
            {
                failureReason = NotInstalledMessage;
                return false;
            }

            string exePath;
            // An unreadable version passes; only a version known to be below the minimum blocks
            // sending.
            if (TryGetInstalledVersion(out installed, out exePath) && installed != null && !MeetsMinimum(installed, MinimumVersion))
            {
                failureReason =
                      "This computer has Hub Pro " + installed + ", and sending a playbook needs "
                    + MinimumVersion + " or later. Update Hub Pro and try again.";

                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports whether an installed version is new enough.
        /// </summary>
        public static bool MeetsMinimum(Version installed, Version minimum)
        {
            // A null minimum accepts anything, even a null installed version.
            if (minimum == null)
            {
                return true;
            }

            // Version compares components in order, so 2.13 meets 2.13.0 only if its build is
            // defined; 2.12.9 fails.
            return installed != null && installed >= minimum;
        }

        /// <summary>
        /// Reads the product version from the executable the voltron handler opens.
        /// </summary>
        public static bool TryGetInstalledVersion(out Version version, out string exePath)
        {
            version = null;
            exePath = null;

            try
            {
                string command;
                if (!TryGetHandlerCommand(out command))
                {
                    return false;
                }

                // The handler command normally holds the executable and arguments, such as
                // "C:\x\hub.exe" "%1".
                exePath = ExtractExecutablePath(command);

                if (string.IsNullOrEmpty(exePath) || !File.Exists(exePath))
                {
                    return false;
                }

                FileVersionInfo info = FileVersionInfo.GetVersionInfo(exePath);
                return TryParseVersion(info.ProductVersion, out version);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Pulls the executable out of a shell command line, which is usually quoted and may carry
        /// arguments.
        /// </summary>
        public static string ExtractExecutablePath(string command)
        {
            if (string.IsNullOrWhiteSpace(command))
            {
                return null;
            }

            string trimmed = command.Trim();

            // For a quoted command the path is everything up to the closing quote; an empty or
            // unclosed quote gives null.
            if (trimmed[0] == '"')
            {
                int end = trimmed.IndexOf('"', 1);
                return end > 1 ? trimmed.Substring(1, end - 1) : null;
            }

            // An unquoted path with spaces is cut at the first space, so only its first word is
            // returned.
            int space = trimmed.IndexOf(' ');
            return space > 0 ? trimmed.Substring(0, space) : trimmed;
        }

        /// <summary>
        /// Reads the leading numeric part of a version string, up to the four components .NET's
        /// Version will take.
        /// </summary>
        public static bool TryParseVersion(string value, out Version version)
        {
            version = null;

            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            // Only the leading digits are kept, so "2.13.0-beta" reads as 2.13.0 and "2.13.0.5.1"
            // as 2.13.0.5.
            Match match = Regex.Match(value.Trim(), @"^\d+(\.\d+){0,3}");

            return match.Success && Version.TryParse(match.Value, out version);
        }

        public static string NotInstalledMessage =>
              "Hub Pro is not installed on this computer, so there is nowhere to send the playbook. "
            + "Install the Hub Pro desktop app, sign in, and try again.";

        struct RegistryProbe
        {
            public RegistryProbe(RegistryHive hive, RegistryView view, string name)
            {
                Hive = hive;
                View = view;
                Name = name;
            }

            public RegistryHive Hive { get; }
            public RegistryView View { get; }
            public string Name { get; }
        }
    }
}
