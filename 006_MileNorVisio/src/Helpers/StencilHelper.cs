/*
 * Lists Visio stencil files from two places. VSSX files in the user's My Shapes folder under
 * Documents are named by file name. VSSX files in a folder under the given Visio path are named by
 * their shell Title property. The combined list is returned sorted, with My Shapes entries first.
 */
using Microsoft.WindowsAPICodePack.Shell;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Visio.Helpers
{
    public static class StencilHelper
    {
        private const string VisioStencilFolder = @"Visio Content\1033";
        private const string MyStencilFolder = "My Shapes";
        private const string StencilExt = "*.VSSX";

        public static List<StencilFile> GetStencils(string visioPath)
        {
            List<StencilFile> list = new List<StencilFile>();

            //My Shapes
            string personalPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string myStencilDir = Path.Combine(personalPath, MyStencilFolder);
            // A missing folder is simply skipped rather than raising an error.
            if (Directory.Exists(myStencilDir))
            {
                string[] myFilenames = Directory.GetFiles(myStencilDir, StencilExt);
                foreach (string filename in myFilenames)
                {
                    StencilFile stencilFile = new StencilFile
                    {
                        Name = Path.GetFileNameWithoutExtension(filename),
                        FilePath = filename,
                        Order = 0
                    };
                    list.Add(stencilFile);
                }
            }


            //Visio stencils
            string visioStencilDir = Path.Combine(visioPath, VisioStencilFolder);
            if (Directory.Exists(visioStencilDir))
            {
                string[] filenames = Directory.GetFiles(visioStencilDir, StencilExt);
                foreach (string filename in filenames)
                {
                    // Only files whose full path contains _U. (case-sensitive) are read, and of
                    // those only files with a non-null Title are listed.
                    if (filename.Contains("_U."))
                    {
                        using (ShellFile shell = ShellFile.FromFilePath(filename))
                        {
                            if (shell.Properties.System.Title.ValueAsObject != null)
                            {
                                StencilFile stencilFile = new StencilFile
                                {
                                    Name = (shell.Properties.System.Title.ValueAsObject).ToString(),
                                    FilePath = filename,
                                    Order = 1
                                };
                                list.Add(stencilFile);
                            }
                        }
                    }
                }
            }

            // OrderBy is a stable sort, so ordering by Name and then by Order leaves each Order
            // group alphabetical. For example, a My Shapes file Zeta (Order 0) still comes before
            // a Visio stencil titled Basic (Order 1).
            List<StencilFile> orderedList = list.OrderBy(x => x.Name).OrderBy(x => x.Order).ToList();
            return orderedList;
        }
    }

    // StencilFile stands in 003 (MileNor/Visio/Helpers/VisioStencilHelper.cs, the fuller copy), same namespace.
}
