/*
 * Visio COM types for interop: enums for print range, selection mode and type, flip direction,
 * export intent, fixed format and measurement system, plus the document collection and document
 * interfaces. IVDocuments.AddEx returns a Document. IVDocument exposes masters, pages, names and
 * the Saved flag, and can save, close or export to a fixed format. Every enum member has an
 * explicit value because COM receives it as a plain integer, so renumbering a member would change
 * what Visio is asked to do.
 */
namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// ExportAsFixedFormat takes this as its PrintRange argument; values run from 0 to 4 in
    /// declaration order.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("000D0C53-0000-0000-C000-000000000046")]
    public enum VisPrintOutRange
    {
        visPrintAll = 0,
        visPrintFromTo = 1,
        visPrintCurrentPage = 2,
        visPrintSelection = 3,
        visPrintCurrentView = 4,
    }

    /// <summary>
    /// Each mode is a distinct power of two from 256 to 2048. CreateSelection on both masters and
    /// pages defaults to visSelModeSkipSuper.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("000D0C2F-0000-0000-C000-000000000046")]
    public enum VisSelectMode
    {
        visSelModeSkipSuper = 256,
        visSelModeOnlySuper = 512,
        visSelModeSkipSub = 1024,
        visSelModeOnlySub = 2048,
    }

    /// <summary>
    /// Passed as SelType to CreateSelection; values run from 0 to 7 in declaration order.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("000D0C41-0000-0000-C000-000000000046")]
    public enum VisSelectionTypes
    {
        visSelTypeEmpty = 0,
        visSelTypeAll = 1,
        visSelTypeSingle = 2,
        visSelTypeByLayer = 3,
        visSelTypeByType = 4,
        visSelTypeByMaster = 5,
        visSelTypeByDataGraphic = 6,
        visSelTypeByRole = 7,
    }

    /// <summary>
    /// Inherits IEnumerable, so a documents collection can be walked with foreach; DefaultMember
    /// names Item as the default member for late-bound access.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("000D0706-0000-0000-C000-000000000046")]
    [System.Reflection.DefaultMemberAttribute("Item")]
    public interface IVDocuments : System.Collections.IEnumerable
    {
        /// <summary>
        /// FileName crosses as a BSTR. MeasurementSystem, Flags and LangID may be left out, which
        /// passes visMSDefault, 0 and 0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610743822)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Microsoft.Office.Interop.Visio.Document AddEx([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName, [System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Interop.Visio.VisMeasurementSystem MeasurementSystem = Microsoft.Office.Interop.Visio.VisMeasurementSystem.visMSDefault, [System.Runtime.InteropServices.InAttribute()] int Flags = 0, [System.Runtime.InteropServices.InAttribute()] int LangID = 0);

    }

    /// <summary>
    /// DefaultMember makes Name the default member. Masters and Pages return collections marshaled
    /// as COM interface pointers.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("000D0705-0000-0000-C000-000000000046")]
    [System.Reflection.DefaultMemberAttribute("Name")]
    public interface IVDocument
    {
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        Microsoft.Office.Interop.Visio.Masters Masters { [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        get; }

        [System.Runtime.InteropServices.DispIdAttribute(7)]
        Microsoft.Office.Interop.Visio.Pages Pages { [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        get; }

        /// <summary>
        /// Name and FullName have no setters on this interface; both come back as BSTRs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        string Name { [System.Runtime.InteropServices.DispIdAttribute(0)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        get; }

        [System.Runtime.InteropServices.DispIdAttribute(21)]
        string FullName { [System.Runtime.InteropServices.DispIdAttribute(21)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        get; }

        /// <summary>
        /// The new file name crosses as a BSTR, and the COM result comes back as a short.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        short SaveAs([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);

        /// <summary>
        /// Takes no arguments; after Close the document object should not be used for further calls
        /// through this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Close();

        /// <summary>
        /// Saved can be set as well as read through this interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610743922)]
        bool Saved { [System.Runtime.InteropServices.DispIdAttribute(1610743922)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(1610743922)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.InAttribute()]
        set; }

        /// <summary>
        /// FixedFormat, OutputFileName, Intent and PrintRange are required. The other eight
        /// parameters may be left out, which passes FromPage 1, ToPage -1, ColorAsBlack false,
        /// IncludeBackground, IncludeDocumentProperties and IncludeStructureTags true, and
        /// UseISO19005_1 false. FixedFormatExtClass has no default value and is marshaled as a
        /// VARIANT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610744034)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ExportAsFixedFormat([System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Interop.Visio.VisFixedFormatTypes FixedFormat, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string OutputFileName, [System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Interop.Visio.VisDocExIntent Intent, [System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Interop.Visio.VisPrintOutRange PrintRange, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(1)] int FromPage, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(-1)] int ToPage, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool ColorAsBlack, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool IncludeBackground, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool IncludeDocumentProperties, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool IncludeStructureTags, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool UseISO19005_1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object FixedFormatExtClass);
    }

    /// <summary>
    /// The two flip directions have the values 1 and 2, and COM receives these integers.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("000D0C46-0000-0000-C000-000000000046")]
    public enum VisFlipDirection
    {
        visFlipHorizontal = 1,
        visFlipVertical = 2,
    }

    /// <summary>
    /// Intent argument for ExportAsFixedFormat: screen is 0 and print is 1.
    /// </summary>
    public enum VisDocExIntent
    {
        visDocExIntentScreen = 0,
        visDocExIntentPrint = 1,
    }

    /// <summary>
    /// FixedFormat argument for ExportAsFixedFormat: PDF is 1 and XPS is 2.
    /// </summary>
    public enum VisFixedFormatTypes
    {
        visFixedFormatPDF = 1,
        visFixedFormatXPS = 2,
    }

    /// <summary>
    /// MeasurementSystem argument for AddEx; visMSDefault is 0, the value AddEx passes when the
    /// argument is left out.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("000D0C3E-0000-0000-C000-000000000046")]
    public enum VisMeasurementSystem
    {
        visMSDefault = 0,
        visMSMetric = 1,
        visMSUS = 2,
    }
}
