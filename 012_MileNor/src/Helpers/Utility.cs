/*
 * Small helpers that name the current Office host and map a host and a version string to a
 * document file extension.
 */
using AddinExpress.MSO;
using System.Collections.Generic;
using System.Globalization;

namespace MileNor.Helpers
{
    internal static class Utility
    {
        public static string HostTypeToString(ADXOfficeHostApp? hostType = null)
        {
            // With no argument, the host of the running add-in is used.
            if (hostType == null) hostType = AddinModule.CurrentInstance.HostType;

            switch (hostType)
            {
                case ADXOfficeHostApp.ohaVisio: return "Visio";
                case ADXOfficeHostApp.ohaPowerPoint: return "PowerPoint";
            }
            // Other hosts fall back to the name of the enum member.
            return hostType.ToString();
        }

        public static ADXOfficeHostApp HostType()
        {
            return AddinModule.CurrentInstance.HostType;
        }

        private static readonly IEnumerable<string> regPaths = new[]
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\{0}",
            @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\{0}"
        };

        public static string GetExensionForHostAndVersion(ADXOfficeHostApp host, string version)
        {
            switch (host)
            {
                case ADXOfficeHostApp.ohaVisio:
                    // Parsing uses the invariant culture, so "16.0" reads as 16 even where the
                    // local decimal separator is a comma. 16 is not below 15 and gives .vsdx,
                    // while "14.0" gives .vsd.
                    if (double.TryParse(version, NumberStyles.Float, CultureInfo.InvariantCulture, out double doubleValue))
                    {
                        if (doubleValue < 15)
                        {
                            return ".vsd";
                        }
                        else
                        {
                            return ".vsdx";
                        }
                    }
                    else
                    {
                        // A version string that does not parse returns the host name instead of an
                        // extension.
                        return "Visio";
                    }

                case ADXOfficeHostApp.ohaPowerPoint:
                    if (double.TryParse(version, NumberStyles.Float, CultureInfo.InvariantCulture, out double doubleValue2))
                    {
                        // The same rule applies with a cutoff of 12: "11.0" gives .ppt and "12.0"
                        // gives .pptx.
                        if (doubleValue2 < 12)
                        {
                            return ".ppt";
                        }
                        else
                        {
                            return ".pptx";
                        }
                    }
                    else
                    {
                        return "PowerPoint";
                    }


            }
            // Any other host gives an empty string.
            return string.Empty;
        }
    }
}
