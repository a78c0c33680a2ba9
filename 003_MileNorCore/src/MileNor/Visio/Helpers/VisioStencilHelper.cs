using MileNor.Core;
using MileNor.Core.Helpers;
using MileNor.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace MileNor.Visio.Helpers
{
    /// <summary>
    /// Lists stencil files for the picker: user stencils from My Shapes first, then built-in
    /// stencils whose path contains "_U.".
    /// </summary>
    public static class VisioStencilHelper
    {
        private const string VisioStencilFolder = @"Visio Content\1033";
        private const string MyStencilFolder = "My Shapes";
        private const string StencilExt = "*.VSSX";

        public static List<StencilFile> GetStencils()
        {
            var stencils = new List<StencilFile>();

            var appService = ServiceRegistry.Get<IOfficeApplicationService>();
            string visioPath = appService.VisioAppPath;

            // Without a usable Visio install path the list is empty, even if My Shapes holds
            // files.
            if (string.IsNullOrEmpty(visioPath) || !Directory.Exists(visioPath))
                return stencils;

            string myDocs = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string myShapesPath = Path.Combine(myDocs, MyStencilFolder);
            // A missing My Shapes folder adds no local stencils; built-in stencils are still
            // listed.
            bool hasMyShapes = !string.IsNullOrEmpty(myShapesPath) && Directory.Exists(myShapesPath);

            //local stencils first
            var localStencilFiles = hasMyShapes ? Directory.GetFiles(myShapesPath, StencilExt) : new string[0];
            foreach (var filePath in localStencilFiles)
            {
                // Local entries are named from the file name without extension and get Order 0,
                // which sorts them ahead of built-in ones.
                stencils.Add(new StencilFile
                {
                    Name = Path.GetFileNameWithoutExtension(filePath),
                    FilePath = filePath,
                    Order = 0
                });
            }
            
            //then built in stencils
            string stencilPath = Path.Combine(visioPath, VisioStencilFolder);
            if (Directory.Exists(stencilPath))
            {
                var stencilFiles = Directory.GetFiles(stencilPath, StencilExt);
                foreach (var filePath in stencilFiles)
                {
                    //check if it is a user stencil
                    if (filePath.Contains("_U."))
                    {
                        // The "_U." match is case-sensitive and tests the whole path, not just the
                        // file name.
                        stencils.Add(new StencilFile
                        {
                            Name = ShellHelpers.GetFileTitle(filePath),
                            FilePath = filePath,
                            Order = 1
                        });
                    }
                }
            }
            // The second OrderBy is stable, so the result is sorted by Order and then by Name
            // within each Order; e.g. local B, local C, then built-in A.
            return stencils.OrderBy(x => x.Name).OrderBy(x => x.Order).ToList();
        }
    }

    /// <summary>
    /// Represents a Visio stencil file with its name, file path, selection state, and display order.
    /// </summary>
    public class StencilFile
    {
        /// <summary>Gets or sets the display name of the stencil.</summary>
        public string Name { get; set; }
        /// <summary>Gets or sets the full path to the stencil file.</summary>
        public string FilePath { get; set; }
        /// <summary>Gets or sets whether this stencil is currently selected.</summary>
        public bool Selected { get; set; }
        /// <summary>Gets or sets the ordering priority (e.g. 0 = local, 1 = built-in).</summary>
        public int Order { get; set; }

        /// <summary>Returns the stencil name so it displays correctly in bindings.</summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
