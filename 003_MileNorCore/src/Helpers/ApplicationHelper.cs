using System;

namespace MileNor.Core.Helpers
{
    public static class ApplicationHelper
    {
        public static bool IsOfficeAppInstalledByProgId(string progId)
        {
            // An unregistered ProgID yields null here, which is read as not installed.
            Type officeType = Type.GetTypeFromProgID(progId);
            return officeType != null;
        }

        public struct OfficeProgIds
        {
            public const string PowerPoint = "PowerPoint.Application";
            public const string Visio = "Visio.Application";
        }
    }
}
