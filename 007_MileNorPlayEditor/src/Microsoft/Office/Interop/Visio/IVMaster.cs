/*
 * A COM interface to a Visio master: a settable Name, the master's Shapes, a method that opens a
 * drawing window on the master, and one that builds a Selection. Like the other Visio
 * declarations, each member is an InternalCall that the runtime sends to COM, matched by the
 * interface GUID and the member's dispatch ID.
 */
namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// DefaultMember makes Name the default member, so reflection or late-bound access without a
    /// member name reaches it.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("000D0707-0000-0000-C000-000000000046")]
    [System.Reflection.DefaultMemberAttribute("Name")]
    public interface IVMaster
    {
        /// <summary>
        /// Name crosses as a BSTR in both directions; the setter's param attributes mark the value
        /// as passed in only.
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

        /// <summary>
        /// Returns the master's Shapes collection as a COM interface pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        Microsoft.Office.Interop.Visio.Shapes Shapes { [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        get; }

        /// <summary>
        /// Takes no arguments and returns the opened Window as a COM interface pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Microsoft.Office.Interop.Visio.Window OpenDrawWindow();

        /// <summary>
        /// SelType is required. IterationMode is optional and defaults to visSelModeSkipSuper, and
        /// Data is optional and is marshaled as a VARIANT. IVPage.CreateSelection has the same
        /// signature.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610743887)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Microsoft.Office.Interop.Visio.Selection CreateSelection([System.Runtime.InteropServices.InAttribute()] Microsoft.Office.Interop.Visio.VisSelectionTypes SelType, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(Microsoft.Office.Interop.Visio.VisSelectMode.visSelModeSkipSuper)] Microsoft.Office.Interop.Visio.VisSelectMode IterationMode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Data);
    }
}
