/*
 * A COM interface to a PowerPoint slide, which the runtime binds to the host's live slide objects.
 * Callers read the slide's shapes, background, ID, number and layout, change Layout and
 * FollowMasterBackground, and export the slide to a file. Each member carries InternalCall, so the
 * runtime forwards every call into COM and no managed body runs.
 */
namespace Microsoft.Office.Interop.PowerPoint
{

    /// <summary>
    /// ComImport and the GUID name the COM interface. TypeIdentifier makes the CLR treat this
    /// declaration as the same type as the type-library interface with that GUID, so the GUID and
    /// attributes must stay unchanged.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("9149346A-5A91-11CF-8700-00AA0060263B")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface _Slide
    {
        /// <summary>
        /// Each DispIdAttribute gives the member's dispatch ID and is repeated on the accessor. The
        /// returned Shapes is marshaled as a COM interface pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2003)]
        Microsoft.Office.Interop.PowerPoint.Shapes Shapes { [System.Runtime.InteropServices.DispIdAttribute(2003)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        get; }

        [System.Runtime.InteropServices.DispIdAttribute(2007)]
        Microsoft.Office.Interop.PowerPoint.ShapeRange Background { [System.Runtime.InteropServices.DispIdAttribute(2007)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        get; }

        /// <summary>
        /// SlideID and SlideNumber are separate read-only ints, each with its own dispatch ID.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2009)]
        int SlideID { [System.Runtime.InteropServices.DispIdAttribute(2009)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; }

        /// <summary>
        /// Layout can be read and written; InAttribute on the setter marks the value as passed in
        /// only, and PpSlideLayout values reach COM as their integers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2014)]
        Microsoft.Office.Interop.PowerPoint.PpSlideLayout Layout { [System.Runtime.InteropServices.DispIdAttribute(2014)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(2014)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.InAttribute()]
        set; }

        [System.Runtime.InteropServices.DispIdAttribute(2019)]
        int SlideNumber { [System.Runtime.InteropServices.DispIdAttribute(2019)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; }

        /// <summary>
        /// Typed as MsoTriState from the Office core library rather than bool, so callers pass one
        /// of that enum's members.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2021)]
        Microsoft.Office.Core.MsoTriState FollowMasterBackground { [System.Runtime.InteropServices.DispIdAttribute(2021)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; [System.Runtime.InteropServices.DispIdAttribute(2021)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.InAttribute()]
        set; }

        /// <summary>
        /// FileName and FilterName are marshaled as BSTRs. ScaleWidth and ScaleHeight may be left
        /// out, and then 0 is passed for each.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2025)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Export([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FilterName, [System.Runtime.InteropServices.InAttribute()] int ScaleWidth = 0, [System.Runtime.InteropServices.InAttribute()] int ScaleHeight = 0);
    }
}
