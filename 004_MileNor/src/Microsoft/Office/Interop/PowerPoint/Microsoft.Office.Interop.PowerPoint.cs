/*
 * Declares a narrow COM import of PowerPoint's object model for this program to call into. Each
 * interface carries the GUID of its COM counterpart, and each member carries a DispId. The
 * InternalCall MethodImpl marks bodies that have no managed code, so every call is dispatched
 * through the runtime's COM interop. Only the members declared here can be called. The partial
 * keyword on Shapes, Slides and _Application lets further declarations of those interfaces add
 * members. Reaching a slide starts from _Application's Presentations or ActivePresentation, goes
 * through Slides, and ends with a slide's Shapes.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport]
    [Guid("91493475-5A91-11CF-8700-00AA0060263B")]
    public partial interface Shapes : System.Collections.IEnumerable
    {
        [DispId(2)]
        int Count
        {
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Inserts an image file as a new shape whose top-left corner is at Left/Top, in points.
        /// Width and Height default to -1, which keeps the picture's own size. LinkToFile and
        /// SaveWithDocument take MsoTriState values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Shape AddPicture([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In] Microsoft.Office.Core.MsoTriState LinkToFile, [In] Microsoft.Office.Core.MsoTriState SaveWithDocument, [In] float Left, [In] float Top, [In] float Width = -1f, [In] float Height = -1f);

        /// <summary>
        /// Index is marshalled as a VARIANT, so it can be one position, a shape name or an array of
        /// them. Omitting it selects every shape on the slide.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ShapeRange Range([In][Optional][MarshalAs(UnmanagedType.Struct)] object Index);
    }

    [ComImport]
    [Guid("9149345A-5A91-11CF-8700-00AA0060263B")]
    public interface SlideShowSettings
    {
        /// <summary>
        /// Starts the slide show from these settings and returns the window it runs in. Activate on
        /// that window brings it to the front.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2008)]
        [return: MarshalAs(UnmanagedType.Interface)]
        SlideShowWindow Run();
    }

    [ComImport]
    [Guid("91493453-5A91-11CF-8700-00AA0060263B")]
    public interface SlideShowWindow
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2012)]
        void Activate();
    }

    [ComImport]
    [Guid("91493469-5A91-11CF-8700-00AA0060263B")]
    public partial interface Slides : Collection
    {
        [DispId(11)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(11)]
            get;
        }

        /// <summary>
        /// The VARIANT Index accepts either a 1-based position or a slide name.
        /// </summary>
        [DispId(0)]
        Slide this[[In][MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Copies slides SlideStart through SlideEnd from another presentation file so that they
        /// follow slide Index; Index 0 puts them first. SlideEnd -1 means through the last slide.
        /// Returns the number of slides inserted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2005)]
        int InsertFromFile([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In] int Index, [In] int SlideStart = 1, [In] int SlideEnd = -1);
    }

    [ComImport]
    [Guid("91493442-5A91-11CF-8700-00AA0060263B")]
    [DefaultMember("Name")]
    public partial interface _Application
    {
        [DispId(2001)]
        Presentations Presentations
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2001)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(2005)]
        Presentation ActivePresentation
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2005)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(2007)]
        Microsoft.Office.Core.CommandBars CommandBars
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2007)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// DispId 0 makes Name the default property, which matches the DefaultMember attribute on
        /// the interface.
        /// </summary>
        [DispId(0)]
        string Name
        {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    [ComImport]
    [Guid("9149346A-5A91-11CF-8700-00AA0060263B")]
    public interface _Slide
    {
        [DispId(2003)]
        Shapes Shapes
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2003)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// SlideID stays fixed for the life of the slide. SlideNumber instead tracks its current
        /// 1-based position and changes when slides are moved, inserted or deleted.
        /// </summary>
        [DispId(2009)]
        int SlideID
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2009)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2016)]
        void Delete();

        [DispId(2019)]
        int SlideNumber
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2019)]
            get;
        }

        /// <summary>
        /// Saves this slide as an image file. FilterName is a graphics format name such as "PNG".
        /// ScaleWidth and ScaleHeight of 0 keep the default export size.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2025)]
        void Export([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In][MarshalAs(UnmanagedType.BStr)] string FilterName, [In] int ScaleWidth = 0, [In] int ScaleHeight = 0);

        /// <summary>
        /// toPos is a 1-based position. After the move SlideNumber changes but SlideID does not.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2030)]
        void MoveTo([In] int toPos);
    }
}
