/*
 * Reads and writes values kept as user properties on a Visio document's DocumentSheet, including a
 * PlaySettings object stored there as JSON. It also offers two document-level utilities: a
 * clipboard copy that retries on one specific COM error, and a list of the distinct layer names
 * across all pages. The property methods hand the sheet to ShapeHelper, and they do nothing, or
 * return null, when the document is null.
 */
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using MileNor.Core.Helpers;
using MileNor.Core.PlayParser;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;

namespace MileNor.Visio.Helpers
{
    internal static class DocumentHelper
    {
        public static int? GetUserProperyAsInt(Document document, string property)
        {
            if (document != null)
            {
                return ShapeHelper.GetUserProperyAsInt(document.DocumentSheet, property);
            }
            return null;
        }

        public static void SetUserProperty(Document document, string property, string value)
        {
            if (document != null)
            {
                ShapeHelper.SetUserProperty(document.DocumentSheet, property, value);
            }
        }

        /// <summary>
        /// Returns null when the document is null or the "PlaySettings" property is empty;
        /// otherwise the stored JSON, as written by SetPlaySettings, is deserialized.
        /// </summary>
        public static PlaySettings GetPlaySettings(Document document)
        {
            if (document != null)
            {
                var json = ShapeHelper.GetUserProperyAsString(document.DocumentSheet, "PlaySettings");
                if (!string.IsNullOrEmpty(json)) { return JsonConvert.DeserializeObject<PlaySettings>(json); }
            }
            return null;
        }

        public static void SetPlaySettings(Document document, PlaySettings settings)
        {
            if (document != null && settings != null)
            {
                var json = JsonConvert.SerializeObject(settings);
                ShapeHelper.SetUserProperty(document.DocumentSheet, "PlaySettings", json);
            }
        }

        /// <summary>
        /// The counter is raised before it is tested, so the one retried error code allows up to 11
        /// Copy calls in all, and DoEvents pumps pending Windows messages between attempts. Any
        /// other failure, or the 11th one, is wrapped with the clipboard owner's description when
        /// that can be found; otherwise it is rethrown with its stack intact.
        /// </summary>
        public static void Copy(Selection selection, VisCutCopyPasteCodes code = VisCutCopyPasteCodes.visCopyPasteNormal)
        {
            int retry = 0;
            while (true)
            {
                try
                {
                    selection.Copy(code);
                }
                catch (COMException error)
                {
                    retry++;
                    if (retry <= 10 && error.ErrorCode == -2032465522)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    else if (MileNor.Core.Helpers.Clipboard.TryGetClipboardProcessInfo(out var owner))
                    {
                        throw new Exception(owner, error);
                    }
                    else
                    {
                        throw;
                    }
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Union drops duplicates with the default case-sensitive string comparer and keeps
        /// first-seen order, so a layer on several pages is listed once. A null Pages collection
        /// yields an empty list.
        /// </summary>
        public static IEnumerable<string> GetLayersNames(this Document document)
        {
            var layerNames = new List<string>();
            Pages pages = document.Pages;
            if (pages != null)
            {
                for (int retPage = 1; retPage <= pages.Count; retPage++)
                {
                    Page page = pages[retPage];
                    IEnumerable<string> names = PageHelper.GetLayerNames(page, false);
                    layerNames = Enumerable.ToList(layerNames.Union(names));
                    // Each page's COM reference is released once its names have been read.
                    Marshal.ReleaseComObject(page);
                }
                Marshal.ReleaseComObject(pages);
            }
            return layerNames;
        }
    }
}
