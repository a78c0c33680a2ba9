/*
 * Declares a small set of PowerPoint COM interfaces, each bound to its automation type by the GUID
 * under ComImport. Managed code can use them to read a font's color, fill a shape from a picture,
 * read or set fill transparency, read the fill type, toggle line visibility and count document
 * windows. Accessors marked InternalCall have no managed body, so each call goes through the
 * runtime's COM interop to the member named by its DispId. The MarshalAs attributes fix the wire
 * types: I4 for integers and enums, R4 for floats and BSTR for strings.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
   [ComImport]
   [DefaultMember("RGB")]
   [Guid("91493452-5A91-11CF-8700-00AA0060263B")]
   public partial interface ColorFormat
   {
      /// <summary>
      /// DispId 0 is the default automation member, and the DefaultMember attribute on the
      /// interface names the same property.
      /// </summary>
      [DispId(0)]
      int RGB
      {
         [DispId(0)]
         [MethodImpl(MethodImplOptions.InternalCall)]
         [return: MarshalAs(UnmanagedType.I4)]
         get;
         [DispId(0)]
         [MethodImpl(MethodImplOptions.InternalCall)]
         [param: In]
         set;
      }
   }

   [ComImport]
   [Guid("91493495-5A91-11CF-8700-00AA0060263B")]
   public partial interface Font
   {
      //
      // Summary:
      //     Returns a Microsoft.Office.Interop.PowerPoint.ColorFormat object that represents
      //     the color of the character CharacterRange object.
      [DispId(2003)]
      ColorFormat Color { [DispId(2003)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
	}

	[ComImport]
   [Guid("9149347E-5A91-11CF-8700-00AA0060263B")]
   public partial interface FillFormat
   {
      /// <summary>
      /// Fills the shape from an image file given by path. The path string crosses to COM as a
      /// BSTR.
      /// </summary>
      [DispId(17)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      void UserPicture([In][MarshalAs(UnmanagedType.BStr)] string PictureFile);

		[DispId(111)]
		float Transparency
		{
			[DispId(111)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.R4)]
			get;
			[DispId(111)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}

		/// <summary>
		/// Only a getter is declared, so this is read-only. The I4 result is read as an
		/// MsoFillType, so -2 comes back as msoFillMixed.
		/// </summary>
		[DispId(112)]
		MsoFillType Type
		{
			[DispId(112)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.I4)]
			get;
		}
	}

	[ComImport]
   [Guid("9149347F-5A91-11CF-8700-00AA0060263B")]
   public partial interface LineFormat
   {
		//
		// Summary:
		//     True to display a line or the border of any object.
		[DispId(112)]
		MsoTriState Visible { [DispId(112)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.I4)] get; [DispId(112)][MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
	}

	[ComImport]
   [Guid("91493455-5A91-11CF-8700-00AA0060263B")]
   public partial interface DocumentWindows : Collection
	{
		//
		// Summary:
		//     Returns the number of elements in the DocumentWindows collection.
		[DispId(11)]
		int Count { [DispId(11)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.I4)] get; }
	}
}
