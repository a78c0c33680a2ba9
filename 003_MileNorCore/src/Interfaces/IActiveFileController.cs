//Visio
using Microsoft.Office.Interop;
using Microsoft.Office.Interop.Visio;

//External
using DevExpress.XtraBars;
using System.Drawing;

namespace MileNor.Core.Interfaces
{
    /// <summary>
    /// Defines an interface for managing an active file within a stencil or drawing. 
    /// Provides properties to retrieve the file's full name, name, count, and size.
    /// </summary>
    public interface IActiveFileController
    {
        string FullName { get; }
        string Name { get; }
        /// <summary>
        /// Nullable: a file may report no count, which is not the same as zero.
        /// </summary>
        int? Count { get; }
        /// <summary>
        /// Width and height are floating-point values.
        /// </summary>
        SizeF Size { get; }
    }
}
