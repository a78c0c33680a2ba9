/*
 * Contract for one library entry: its file path, names, write time, type and the image it can
 * offer as a plain image, an SVG stream or an EMF image. Beyond reading, it can be edited, shown
 * in its folder, saved as a copy or renamed, and turned into fill or SVG export items for
 * templates.
 */
using MileNor.Playbook.Core.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace MileNor.Playbook.Core.Interfaces
{
    public interface ILibraryItem
    {
        string FilePath { get; }
        string Name { get; }
        string NameToEdit { get;  }
        DateTime LastWriteTimeUtc { get; }
        string ItemType { get; }
        bool HasSVGImage { get; }
        bool HasEMFImage { get; }
        bool HasImage { get;  }
        Image Image { get; }
        Image GetImage(int maxSize);
        Stream ImageAsSVG { get; }
        Image ImageAsEMF { get; }
        bool HasContent { get; }
        int ImageIndex { get; }
        IEnumerable<string> Stencils { get; set; }
        bool CanFill { get; }

        nint Edit();
        void ViewInFolder();
        /// <summary>
        /// TrySaveAs and TryRename report success as a bool and return the resulting file path
        /// through the out parameter.
        /// </summary>
        bool TrySaveAs(string copyName, out string filePath);
        bool TryRename(string newName, out string filePath);
        /// <summary>
        /// templateFilename and counter are optional and default to null.
        /// </summary>
        FillItem GenerateFillItem(bool isTitled, FillOptions fillOptions, string templateFilename = null, int? counter = null);

        bool SupportsSVGExport { get; }
        SVGExportItem GenerateSVGExportItem(bool isTitled, FillOptions fillOptions, MileNor.Core.Interfaces.IExportSVGSettings exportSettings);

        IEnumerable<string> GetLayers();
    }
}
