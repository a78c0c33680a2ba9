/*
 * A COM interface to a Visio page: a settable Name, the page's Shapes and integer ID, and methods
 * that drop an object onto the page, resize the page to fit its contents and create a Selection.
 * Each member is an InternalCall that the runtime forwards to COM, matched by the interface GUID
 * and the member's dispatch ID, so neither should be edited.
 */
namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// DefaultMember makes Name the default member, so late-bound or reflection access without a
    /// member name reaches the page name.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("000D0709-0000-0000-C000-000000000046")]
    [System.Reflection.DefaultMemberAttribute("Name")]
    public interface IVPage
    {
        /// <summary>
        /// Name crosses as a BSTR both ways; the setter's attributes mark the value as passed in
        /// only.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        string Name { [System.Runtime.InteropServices.DispIdAttribute(0)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        get; [System.Runtime.InteropServices.DispIdAttribute(0)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [param: System.Runtime.InteropServices.InAttribute()]
        [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        set; }

        [System.Runtime.InteropServices.DispIdAttribute(5)]
        Microsoft.Office.Interop.Visio.Shapes Shapes { [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        get; }

        /// <summary>
        /// ObjectToDrop is marshaled as an IUnknown pointer, and xPos and yPos as doubles; the
        /// Shape that results comes back as a COM interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Microsoft.Office.Interop.Visio.Shape Drop([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object ObjectToDrop, [System.Runtime.InteropServices.InAttribute()] double xPos, [System.Runtime.InteropServices.InAttribute()] double yPos);

        /// <summary>
        /// ID is read-only and returns an int.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        int ID { [System.Runtime.InteropServices.DispIdAttribute(42)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        get; }

        /// <summary>
        /// Takes no arguments and returns nothing, so any effect shows only on the page inside
        /// Visio.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610743865)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ResizeToFitContents();

        /// <summary>
        /// Same signature as IVMaster.CreateSelection: SelType is required, IterationMode defaults
        /// to visSelModeSkipSuper, and Data is marshaled as a VARIANT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610743868)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Microsoft.Office.Interop.Visio.Selection CreateSelection([System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Interop.Visio.VisSelectionTypes SelType, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(Microsoft.Office.Interop.Visio.VisSelectMode.visSelModeSkipSuper)] Microsoft.Office.Interop.Visio.VisSelectMode IterationMode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Data);

    }
}
