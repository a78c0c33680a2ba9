namespace Microsoft.Office.Interop.Visio
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Enumerated values describing a built-in stencil type
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00021a98-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Visio.VisBuiltInStencilTypes")]
    public enum VisBuiltInStencilTypes
    {
        /// <summary>
        /// The TypeIdentifier attribute makes this enum equivalent to the Visio type of the same
        /// name. The numeric values are what get passed, so they must keep matching Visio's.
        /// </summary>
        visBuiltInStencilBackgrounds = 0,
        visBuiltInStencilBorders = 1,
        visBuiltInStencilContainers = 2,
        visBuiltInStencilCallouts = 3,
        visBuiltInStencilLegends = 4,
    }

    /// <summary>
    /// Enumerated values describing how a container should be resized when members are added or deleted
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00021a98-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Visio.VisContainerAutoResize")]
    public enum VisContainerAutoResize
    {
        /// <summary>
        /// As with every enum here, renumbering or reordering these members changes the integers
        /// that are sent to Visio.
        /// </summary>
        visContainerAutoResizeNone = 0,
        visContainerAutoResizeExpand = 1,
        visContainerAutoResizeExpandContract = 2,
    }

    /// <summary>
    /// Enumerated values describing the measurement system
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("000D0C3E-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00021a98-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Visio.VisMeasurementSystem")]
    public enum VisMeasurementSystem
    {
        /// <summary>
        /// visMSDefault is 0, so it is also the default value of an unset VisMeasurementSystem.
        /// </summary>
        visMSDefault = 0,
        visMSMetric = 1,
        visMSUS = 2,
    }

    /// <summary>
    /// Enumerated values describing how to add a new member to a containing shape
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00021a98-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Visio.VisMemberAddOptions")]
    public enum VisMemberAddOptions
    {
        visMemberAddUseResizeSetting = 0,
        visMemberAddExpandContainer = 1,
        visMemberAddDoNotExpand = 2,
    }

    /// <summary>
    /// Enumerated values describing how to search for super-shapes and sub-shapes
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("000D0C2F-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00021a98-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Visio.VisSelectMode")]
    public enum VisSelectMode
    {
        /// <summary>
        /// Each value is a single bit, running from 256 (0x100) to 2048 (0x800), unlike the
        /// sequential values in the other enums here.
        /// </summary>
        visSelModeSkipSuper = 256,
        visSelModeOnlySuper = 512,
        visSelModeSkipSub = 1024,
        visSelModeOnlySub = 2048,
    }

    /// <summary>
    /// Enumerated values describing the types of selections
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("000D0C41-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00021a98-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Visio.VisSelectionTypes")]
    public enum VisSelectionTypes
    {
        /// <summary>
        /// visSelTypeEmpty is 0, so it is the value an unset VisSelectionTypes variable holds.
        /// </summary>
        visSelTypeEmpty = 0,
        visSelTypeAll = 1,
        visSelTypeSingle = 2,
        visSelTypeByLayer = 3,
        visSelTypeByType = 4,
        visSelTypeByMaster = 5,
        visSelTypeByDataGraphic = 6,
        visSelTypeByRole = 7,
    }

}
