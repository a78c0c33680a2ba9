namespace Cyvivia.Licensing.ReaderSvg
{
    using Cyvivia.Licensing;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// LicenseHelper enables setting the license for this assembly.
    /// </summary>
    public static class LicenseHelper
    {
        private static object lockObj = new object();

        /// <summary>
        /// FindLicenseType returns positions in this order, so reordering the entries changes which
        /// index a license type maps to.
        /// </summary>
        private static readonly string[] _licenses = new string[4] { "SingleDeveloperLicense", "TeamDeveloperLicense", "SiteDeveloperLicense", "CorporateDeveloperLicense" };

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string[] licenseTypedata;


        /// <summary>
        /// <para>Sets the license for the Cyvivia.ReaderSvg (Licensing.ReaderSvg) library that supports loading WPF geometry from an SVG XML file.</para>
        /// <para>This method must be called before any other method in Cyvivia.ReaderSvg library.</para>
        /// </summary>
        /// <param name="licenseOwner">licenseOwner</param>
        /// <param name="licenseType">licenseType</param>
        /// <param name="license">license</param>
        /// <exception cref="T:System.ArgumentNullException"></exception>
        /// <exception cref="T:System.InvalidOperationException"></exception>
        public static void SetLicense(string licenseOwner, string licenseType, string license)
        {
            if (licenseOwner == null)
            {
                throw new ArgumentNullException("licenseOwner");
            }

            if (licenseType == null)
            {
                throw new ArgumentNullException("licenseType");
            }

            if (license == null)
            {
                throw new ArgumentNullException("license");
            }

            // A second call throws even if the first call stored empty strings, because only a
            // non-null array counts as set.
            if (licenseTypedata != null)
            {
                throw new InvalidOperationException("SetLicense method can be called only once");
            }

            // An empty licenseType skips the lookup and is accepted. Any other value must contain
            // one of the known license names.
            if (!string.IsNullOrEmpty(licenseType) && FindLicenseType(licenseType) == -1)
            {
                throw new ArgumentException("'" + licenseType + "' is not a valid value for licenseType parameter");
            }

            // The stored order is owner, type, license. Readers of licenseTypedata index by these
            // positions.
            string[] array = new string[3] { licenseOwner, licenseType, license };
            lock (lockObj)
            {
                licenseTypedata = array;
            }
        }

        private static int FindLicenseType(string licenseType)
        {
            if (string.IsNullOrEmpty(licenseType))
            {
                return -1;
            }

            int result = -1;
            for (int i = 0; i < _licenses.Length; i++)
            {
                // This is a substring match, and the first name in array order wins. For example,
                // "TeamDeveloperLicense2" gives index 1.
                if (licenseType.Contains(_licenses[i]))
                {
                    result = i;
                    break;
                }
            }

            return result;
        }
    } // End of LicenseHelper
} // End of namespace
