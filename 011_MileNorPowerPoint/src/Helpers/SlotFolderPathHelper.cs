/*
 * Walks every slide of a presentation, asks TemplateHelper.GetSlots for the slot models on it, and
 * works on the file path each slot's Container holds. Update rewrites paths for which
 * PathMapper.TryGetStartsWith gives a replacement and returns the ones it could not map, while
 * GetPaths only collects them. Both skip null or empty paths and release each slide and the Slides
 * collection.
 */
using MileNor.Core.Helpers;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MileNor.PowerPoint.Helpers
{
    public static class SlotFolderPathHelper
    {
        /// <summary>
        /// The returned list keeps slide order and duplicates, so a path used by two unmapped slots
        /// appears twice. An empty list means every non-empty path was mapped or there were none.
        /// </summary>
        public static List<string> Update(Microsoft.Office.Interop.PowerPoint.Presentation presentation, PathMapper pathMapper)
        {
            List<string> result = new List<string>();

            Microsoft.Office.Interop.PowerPoint.Slides slides = presentation.Slides;

            for (int slideIndex = 1; slideIndex <= slides.Count; slideIndex++)
            {
                Microsoft.Office.Interop.PowerPoint.Slide slide = slides[slideIndex];

                IEnumerable<Models.Slot> slotDataPartsSlides = TemplateHelper.GetSlots(slide, false);

                foreach (Models.Slot slotDataPart in slotDataPartsSlides)
                {
                    // The path is read from the slot's Container, and the replacement is written
                    // to its Container.
                    string path = slotDataPart.Container.FileName;

                    if (!string.IsNullOrEmpty(path))
                    {
                        string replacement;

                        if (pathMapper.TryGetStartsWith(path, out replacement))
                        {
                            slotDataPart.Container.FileName = replacement;
                        }
                        else
                        {
                            result.Add(path);
                        }
                    }
                }

                Marshal.ReleaseComObject(slide);
            }

            Marshal.ReleaseComObject(slides);

            return result;
        }

        /// <summary>
        /// Collects paths in slide order without removing duplicates; nothing in the presentation
        /// is changed.
        /// </summary>
        public static List<string> GetPaths(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
        {
            List<string> result = new List<string>();

            Microsoft.Office.Interop.PowerPoint.Slides slides = presentation.Slides;

            for (int slideIndex = 1; slideIndex <= slides.Count; slideIndex++)
            {
                Microsoft.Office.Interop.PowerPoint.Slide slide = slides[slideIndex];

                IEnumerable<Models.Slot> slotDataPartsSlides = TemplateHelper.GetSlots(slide, false);

                foreach (Models.Slot slotDataPart in slotDataPartsSlides)
                {
                    string path = slotDataPart.Container.FileName;

                    if (!string.IsNullOrEmpty(path))
                    {
                        result.Add(path);
                    }
                }

                Marshal.ReleaseComObject(slide);
            }

            Marshal.ReleaseComObject(slides);

            return result;
        }
    }
}
