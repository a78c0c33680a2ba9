using System.Linq;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Provides options for how hosted content handles DPI (dots per inch).
    /// </summary>
    public enum DPI_HOSTING_BEHAVIOR
    {
        /// <summary>Invalid value for DPI_HOSTING_BEHAVIOR.</summary>
        DPI_HOSTING_BEHAVIOR_INVALID = -1,
        /// <summary>Default DPI_HOSTING_BEHAVIOR. Restricts child windows from producing mixed DPI regions. 
        /// All hierarchal windows that rely on parent DPI.</summary>
        DPI_HOSTING_BEHAVIOR_DEFAULT = 0,
        /// <summary>Any child windows created in this context may produce mixed DPI.</summary>
        DPI_HOSTING_BEHAVIOR_MIXED = 1
    }
}
