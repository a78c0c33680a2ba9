/*
 * Declares the small part of Visio's COM automation interface used here: the application's active
 * document, its open document collection and the document-type enum. ActiveDocument has DispId 0
 * and is the DefaultMember, so it is the application object's default property.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Visio
{
    [ComImport]
    [Guid("000D0700-0000-0000-C000-000000000046")]
    [DefaultMember("ActiveDocument")]
    public partial interface IVApplication
    {
        [DispId(0)]
        Document ActiveDocument
        {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(4)]
        Documents Documents
        {
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// These values are passed across COM as plain integers, so they must keep their numbering.
    /// </summary>
    [Guid("000D0C40-0000-0000-C000-000000000046")]
    public enum VisDocumentTypes
    {
        visDocTypeInval = 0,
        visTypeDrawing = 1,
        visTypeStencil = 2,
        visTypeTemplate = 3,
    }
}
