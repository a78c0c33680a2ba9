/*
 * Slide size choice for exports: Standard (0) or Widescreen (1).
 */
using System.ComponentModel.DataAnnotations;

namespace MileNor.Legacy
{
    internal enum VideoExportSlideSize
    {
        Standard,
        Widescreen,
    }
}
