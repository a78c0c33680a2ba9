/*
 * Video export target formats, numbered from 0 (Ppt) to 4 (Bmp).
 */
using System.ComponentModel.DataAnnotations;

namespace MileNor.Legacy
{
    internal enum VideoExportFormat
    {
        Ppt,
        PptX,
        Pdf,
        Png,
        Bmp,
    }
}
