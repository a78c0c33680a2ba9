/*
 * Works on PowerPoint slides through COM interop. It flattens a slide's shapes into lists,
 * optionally ungrouping every group along the way, and finds or deletes shapes by name. It also
 * reads a slide's notes text and switches the media shapes of a presentation to full-screen
 * playback. Methods that return lists hand back live Shape RCWs that the caller must release,
 * while the collections, ranges, views and windows fetched along the way are released with
 * Marshal.ReleaseComObject. GetLines and SetMediaToPlayFullScreen build on GetAllShapes, and
 * SetMediaToPlayFullScreen reaches the slides through TryGetSlides.
 */
using MileNor.Core.Helpers;
using MileNor.PowerPoint.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MileNor.PowerPoint.Helpers
{
    /// <summary>
    /// Stateless; every member works only on the slide, shapes or presentation passed to it.
    /// </summary>
    internal static class SlideHelper
    {

        #region Internal Method

        /// <summary>
        /// Returns false with slides set to null when presentation is null or reading Slides
        /// throws; the error goes to MessageHandler.HandleException instead of propagating. On true
        /// the caller owns slides and must release it.
        /// </summary>
        internal static bool TryGetSlides(Microsoft.Office.Interop.PowerPoint.Presentation presentation, out Microsoft.Office.Interop.PowerPoint.Slides slides)
        {
            bool result = false;

            slides = null;

            try
            {
                if (presentation != null)
                {
                    slides = presentation.Slides;

                    result = true;
                }
            }
            catch (Exception error)
            {
                MessageHandler.HandleException("PowerPoint", error.Message, error, true, null);
            }

            return result;
        }

        /// <summary>
        /// Looks at every shape on the slide, including those nested in groups. It keeps the ones
        /// ShapeHelper.IsLine accepts and releases the rest at once, so only the returned lines are
        /// left for the caller to release.
        /// </summary>
        internal static IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> GetLines(Microsoft.Office.Interop.PowerPoint.Slide slide)
        {
            Microsoft.Office.Interop.PowerPoint.Shapes shapes = slide.Shapes;

            IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> shapeCollection = GetAllShapes(shapes);

            // The Shapes collection can be let go here because GetAllShapes has already fetched
            // each Shape into its own list.
            Marshal.ReleaseComObject(shapes);

            List<Microsoft.Office.Interop.PowerPoint.Shape> lines = new List<Microsoft.Office.Interop.PowerPoint.Shape>();

            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapeCollection)
            {
                if (ShapeHelper.IsLine(shape))
                {
                    lines.Add(shape);
                }
                else
                {
                    Marshal.ReleaseComObject(shape);
                }
            }

            return lines;
        }

        /// <summary>
        /// 指定したスライドにグループにされている図形をすべて解除する
        /// </summary>
        /// <param name="slide"></param>
        internal static void UnGroupAllShapes(Microsoft.Office.Interop.PowerPoint.Slide slide)
        {
            Microsoft.Office.Interop.PowerPoint.Shapes shapes = slide.Shapes;

            // shapes.Count is re-read on every pass because ungrouping replaces one shape with its
            // members and so changes the count; indexes are 1-based as in all PowerPoint
            // collections.
            for (int shapeIndex = 1; shapeIndex <= shapes.Count; shapeIndex++)
            {
                Microsoft.Office.Interop.PowerPoint.Shape shape = shapes[shapeIndex];

                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                {
                    // Ungroup removes the group from the slide and returns its former members as a
                    // range, which the ShapeRange overload searches for further groups.
                    Microsoft.Office.Interop.PowerPoint.ShapeRange shapeRange = shape.Ungroup();

                    // 図形自体がグループ化されている場合は、即時解除を試して再検査する
                    UnGroupAllShapes(shapeRange);

                    // MarshalオブジェクトのリリースはShapeより先に
                    Marshal.ReleaseComObject(shapeRange);

                    // The group is gone, so the shape now at this index has not been checked yet
                    shapeIndex--;
                }

                // Reached for every shape, including the group object that was just ungrouped.
                Marshal.ReleaseComObject(shape);
            }

            Marshal.ReleaseComObject(shapes);
        }

        /// <summary>
        /// 指定した図形範囲にグループにされている図形をすべて解除する
        /// </summary>
        /// <param name="shapes"></param>
        internal static void UnGroupAllShapes(Microsoft.Office.Interop.PowerPoint.ShapeRange shapes)
        {
            // Ungroups each group inside the range and recurses into the members it yields, so
            // nested groups are taken apart to any depth.
            for (int shapeIndex = 1; shapeIndex <= shapes.Count; shapeIndex++)
            {
                Microsoft.Office.Interop.PowerPoint.Shape shape = shapes[shapeIndex];

                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                {
                    Microsoft.Office.Interop.PowerPoint.ShapeRange shapeRange = shape.Ungroup();

                    // 図形自体がグループ化されている場合は、即時解除を試して再検査する
                    UnGroupAllShapes(shapeRange);

                    Marshal.ReleaseComObject(shapeRange);
                }
            }
        }

        /// <summary>
        /// Shapeを列挙する
        /// </summary>
        /// <param name="slide"></param>
        internal static IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> GetAndUngroupAllShapes(Microsoft.Office.Interop.PowerPoint.Slide slide)
        {
            Microsoft.Office.Interop.PowerPoint.Shapes shapes = slide.Shapes;

            // The result holds only non-group shapes: every group on the slide is ungrouped in
            // place as a side effect, and its members appear in the list instead. The caller owns
            // each returned Shape.
            List<Microsoft.Office.Interop.PowerPoint.Shape> list = new List<Microsoft.Office.Interop.PowerPoint.Shape>();

            GetAndUngroupAllShapes(shapes, ref list);

            Marshal.ReleaseComObject(shapes);

            return list;
        }

        #endregion

        #region Internal Method

        /// <summary>
        /// 指定したスライドにShapeがあるかどうか
        /// </summary>
        /// <param name="slide"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        internal static bool ShapeExistsByName(Microsoft.Office.Interop.PowerPoint.Slide slide, string name)
        {
            bool result = false;

            if (slide != null)
            {
                Microsoft.Office.Interop.PowerPoint.Shapes shapes = slide.Shapes;

                // Compares names with string equality, so the match is case-sensitive. The loop
                // stops at the first match, and each fetched shape is released before moving on; a
                // null slide yields false.
                for (int shapeIndex = 1; shapeIndex <= shapes.Count; shapeIndex++)
                {
                    Microsoft.Office.Interop.PowerPoint.Shape shape = shapes[shapeIndex];

                    if (shape.Name == name)
                    {
                        result = true;
                    }

                    Marshal.ReleaseComObject(shape);

                    if (result)
                        break;
                }

                Marshal.ReleaseComObject(shapes);
            }

            return result;
        }

        /// <summary>
        /// Extension method. It does nothing when no shape has the name, so DeleteShapeByName only
        /// indexes the collection by a name already seen on the slide.
        /// </summary>
        internal static void RemoveShapeByName(this Microsoft.Office.Interop.PowerPoint.Slide slide, string name)
        {
            if (ShapeExistsByName(slide, name))
            {
                DeleteShapeByName(slide, name);
            }
        }

        private static void DeleteShapeByName(Microsoft.Office.Interop.PowerPoint.Slide slide, string name)
        {
            if (slide != null)
            {
                Microsoft.Office.Interop.PowerPoint.Shapes shapes = slide.Shapes;

                // Indexing Shapes with a string looks the shape up by its name rather than its
                // position.
                Microsoft.Office.Interop.PowerPoint.Shape shape = shapes[name];

                if (shape != null)
                {
                    shape.Delete();
                }

                Marshal.ReleaseComObject(shape);

                Marshal.ReleaseComObject(shapes);
            }
        }

        /// <summary>
        /// Groups are released after ungrouping because they no longer exist on the slide;
        /// non-group shapes go into list unreleased for the caller.
        /// </summary>
        private static void GetAndUngroupAllShapes(Microsoft.Office.Interop.PowerPoint.Shapes shapes, ref List<Microsoft.Office.Interop.PowerPoint.Shape> list)
        {
            if (shapes != null)
            {
                // Take the shapes first, since ungrouping changes the slide's collection
                List<Microsoft.Office.Interop.PowerPoint.Shape> current = new List<Microsoft.Office.Interop.PowerPoint.Shape>();

                for (int shapeIndex = 1; shapeIndex <= shapes.Count; shapeIndex++)
                {
                    current.Add(shapes[shapeIndex]);
                }

                // For a slide holding A and a group G of B and C, the snapshot is [A, G]. A is
                // added, G is ungrouped, and B and C are added through the range overload, giving
                // [A, B, C].
                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in current)
                {

                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                    {
                        Microsoft.Office.Interop.PowerPoint.ShapeRange shapeRange = shape.Ungroup();

                        GetAndUngroupAllShapes(shapeRange, ref list);

                        Marshal.ReleaseComObject(shapeRange);

                        Marshal.ReleaseComObject(shape);
                    }
                    else
                    {
                        list.Add(shape);
                    }
                }
            }
        }

        private static void GetAndUngroupAllShapes(Microsoft.Office.Interop.PowerPoint.ShapeRange shapes, ref List<Microsoft.Office.Interop.PowerPoint.Shape> list)
        {
            if (shapes != null)
            {
                // Walks the range returned by Ungroup by index; nested groups found in it are
                // ungrouped and descended into the same way.
                for (int shapeIndex = 1; shapeIndex <= shapes.Count; shapeIndex++)
                {
                    Microsoft.Office.Interop.PowerPoint.Shape shape = shapes[shapeIndex];

                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                    {
                        Microsoft.Office.Interop.PowerPoint.ShapeRange shapeRange = shape.Ungroup();

                        GetAndUngroupAllShapes(shapeRange, ref list);

                        Marshal.ReleaseComObject(shapeRange);

                        Marshal.ReleaseComObject(shape);
                    }
                    else
                    {
                        list.Add(shape);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// メディアファイルを全画面で再生する
        /// </summary>
        /// <param name="presentation"></param>
        /// <param name="commandBars"></param>
        internal static void SetMediaToPlayFullScreen(Microsoft.Office.Interop.PowerPoint.Presentation presentation, Microsoft.Office.Core.CommandBars commandBars)
        {
            // Needs at least one document window. With none, or when the slides cannot be read,
            // nothing changes and only windows is released.
            Microsoft.Office.Interop.PowerPoint.DocumentWindows windows = presentation.Windows;

            Microsoft.Office.Interop.PowerPoint.Slides slides;

            if (windows.Count > 0 && TryGetSlides(presentation, out slides))
            {
                // The first window's view moves to each slide in turn, and the same view and
                // window serve the whole loop.
                Microsoft.Office.Interop.PowerPoint.DocumentWindow window = windows[1];
                Microsoft.Office.Interop.PowerPoint.View view = window.View;

                for (int slideIndex = 1; slideIndex <= slides.Count; slideIndex++)
                {
                    Microsoft.Office.Interop.PowerPoint.Slide slide = slides[slideIndex];

                    // GotoSlide shows the slide first, since Select works on shapes of the slide
                    // in view.
                    view.GotoSlide(slide.SlideIndex);

                    // GetAllShapes also yields media shapes nested in groups. For each msoMedia
                    // shape the full-screen command runs only when GetPressedMso reports it off,
                    // so an already pressed setting is left as it is.
                    Microsoft.Office.Interop.PowerPoint.Shapes shapes = slide.Shapes;

                    // 再生可能などの判定
                    // - Controlから取得すると子の要素が選択されないため
                    foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in GetAllShapes(shapes))
                    {
                        // "音声と動画の再生"の場合のみ
                        // - 挿入(I) > "画像とビデオを追加"などを除外
                        if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoMedia)
                        {
                            // 選択解除され続けるため
                            shape.Select(Microsoft.Office.Core.MsoTriState.msoTrue);

                            // 押下以外の場合
                            if (!commandBars.GetPressedMso("MoviePlayFullScreen"))
                            {
                                // 全画面として再生
                                commandBars.ExecuteMso("MoviePlayFullScreen");

                                // フルスクリーンに入る前に
                                // - 時間を少し置くだけで、反映される
                                // - 操作を選択解除してしまうが・・・
                                Application.DoEvents();
                            }
                        }

                        // Every shape from GetAllShapes is released here, media or not, because
                        // this loop is the only holder of that list.
                        Marshal.ReleaseComObject(shape);
                    }

                    Marshal.ReleaseComObject(shapes);

                    Marshal.ReleaseComObject(slide);
                }

                // Released only after the loop because the same view and window were reused for
                // every slide.
                Marshal.ReleaseComObject(view);
                Marshal.ReleaseComObject(window);
                Marshal.ReleaseComObject(slides);
            }

            Marshal.ReleaseComObject(windows);
        }

        /// <summary>
        /// Flattens depth-first, with each group listed before its members: [A, G(B, C), D] becomes
        /// [A, G, B, C, D]. Nothing in the list is released, so the caller owns every Shape in it,
        /// and shapes itself stays the caller's to release.
        /// </summary>
        internal static IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> GetAllShapes(Microsoft.Office.Interop.PowerPoint.Shapes shapes)
        {
            List<Microsoft.Office.Interop.PowerPoint.Shape> list = new List<Microsoft.Office.Interop.PowerPoint.Shape>();

            GetAllShapes(shapes, ref list);

            return list;
        }

        /// <summary>
        /// Returns null when the slide has no notes page or the notes page's second shape has no
        /// text frame; otherwise returns that shape's text. Each COM object fetched on the way is
        /// released before returning.
        /// </summary>
        internal static string GetSlideNote(Microsoft.Office.Interop.PowerPoint.Slide slide)
        {
            string result = null;

            if (slide.HasNotesPage == Microsoft.Office.Core.MsoTriState.msoTrue)
            {
                Microsoft.Office.Interop.PowerPoint.SlideRange slideRange = slide.NotesPage;

                Microsoft.Office.Interop.PowerPoint.Shapes shapes = slideRange.Shapes;

                Microsoft.Office.Interop.PowerPoint.Shape shape = shapes[2];
                if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                {
                    Microsoft.Office.Interop.PowerPoint.TextFrame textFrame = shape.TextFrame;

                    Microsoft.Office.Interop.PowerPoint.TextRange textRange = textFrame.TextRange;

                    result = textRange.Text;

                    Marshal.ReleaseComObject(textRange);

                    Marshal.ReleaseComObject(textFrame);
                }

                Marshal.ReleaseComObject(shape);

                Marshal.ReleaseComObject(shapes);

                Marshal.ReleaseComObject(slideRange);
            }

            return result;
        }

        /// <summary>
        /// Adds each shape before checking it, so a group appears in the list ahead of its members.
        /// GroupItems is released once its members are added, while the members themselves stay in
        /// list.
        /// </summary>
        private static void GetAllShapes(Microsoft.Office.Interop.PowerPoint.Shapes shapes, ref List<Microsoft.Office.Interop.PowerPoint.Shape> list)
        {
            if (shapes != null)
            {
                for (int shapeIndex = 1; shapeIndex <= shapes.Count; shapeIndex++)
                {
                    Microsoft.Office.Interop.PowerPoint.Shape shape = shapes[shapeIndex];

                    list.Add(shape);

                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                    {
                        Microsoft.Office.Interop.PowerPoint.GroupShapes groupShapes = shape.GroupItems;

                        GetAllShapes(groupShapes, ref list);

                        Marshal.ReleaseComObject(groupShapes);
                    }
                }
            }
        }

        /// <summary>
        /// Same walk over a group's members, descending again whenever a member is itself a group.
        /// </summary>
        private static void GetAllShapes(Microsoft.Office.Interop.PowerPoint.GroupShapes shapes, ref List<Microsoft.Office.Interop.PowerPoint.Shape> list)
        {
            if (shapes != null)
            {
                for (int shapeIndex = 1; shapeIndex <= shapes.Count; shapeIndex++)
                {
                    Microsoft.Office.Interop.PowerPoint.Shape shape = shapes[shapeIndex];

                    list.Add(shape);

                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
                    {
                        Microsoft.Office.Interop.PowerPoint.GroupShapes groupShapes = shape.GroupItems;

                        GetAllShapes(groupShapes, ref list);

                        Marshal.ReleaseComObject(groupShapes);
                    }
                }
            }
        }
    }
}
