/*
 * Scans every page of a Visio document for template slots and reads the filename stored on each
 * slot's container. Update rewrites each filename through a PathMapper and reports the ones it
 * could not map, while GetPaths only collects them. Both release the Pages, Page and Shapes
 * proxies they open.
 */
using Microsoft.Office.Interop.Visio;
using MileNor.Core.Helpers;
using System.Collections.Generic;

namespace MileNor.Visio.Helpers
{
    public static class SlotFolderPathHelper
    {
        public static List<string> Update(Document document, PathMapper pathMapper)
        {
            List<string> missing = new List<string>();

            Pages pages = document.Pages;
            // Visio collections are 1-based, so p runs from 1 to Count.
            for (int p = 1; p <= pages.Count; p++)
            {
                Page page = pages[p];
                Shapes shapes = page.Shapes;
                // Passing false leaves the text of the slot shapes untouched.
                Dictionary<int, TemplateSlot> slots = TemplateHelper.GetTemplateSlots(shapes, false);
                foreach(KeyValuePair<int, TemplateSlot> kvPair in slots)
                {
                    string filename = TemplateHelper.GetFilename(kvPair.Value.Container);
                    if (!string.IsNullOrEmpty(filename))
                    {
                        string test;
                        // On a match, the mapped path replaces the stored filename. Otherwise the
                        // original is reported once per slot, so a filename used by two slots
                        // appears twice in the result.
                        if (pathMapper.TryGetStartsWith(filename, out test))
                        {
                            TemplateHelper.SetFilename(kvPair.Value.Container, test);
                        }
                        else
                        {
                            missing.Add(filename);
                        }
                    }
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);

            return missing;
        }


        /// <summary>
        /// Slots with a null or empty filename are skipped, so a document without filled slots
        /// yields an empty list.
        /// </summary>
        public static List<string> GetPaths(Document document)
        {
            List<string> filenames = new List<string>();

            Pages pages = document.Pages;
            for (int p = 1; p <= pages.Count; p++)
            {
                Page page = pages[p];
                Shapes shapes = page.Shapes;
                Dictionary<int, TemplateSlot> slots = TemplateHelper.GetTemplateSlots(shapes, false);
                foreach (KeyValuePair<int, TemplateSlot> kvPair in slots)
                {
                    string filename = TemplateHelper.GetFilename(kvPair.Value.Container);
                    if (!string.IsNullOrEmpty(filename))
                    {
                        filenames.Add(filename);
                    }
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(page);
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(pages);

            return filenames;
        }

    }


}
