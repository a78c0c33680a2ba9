/*
 * Backs the template editor in PowerPoint by working on whichever shape was selected first.
 * SelectionChanged keeps that shape in activeShape, and GetTag, Apply and Clear read or change its
 * type and group tags; until a shape is selected they return null or do nothing. The static
 * Application, set by each constructor, is used to add rectangles and to create, open and save
 * presentations. SaveTemplate and SaveTemplateAs both call ChangeTemplatePath after saving. Each
 * COM object taken from PowerPoint is released as soon as it has been used, except activeShape,
 * which is held until the next selection change.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core.Models;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace MileNor.PowerPoint.Controllers
{
    /// <summary>
    /// The PowerPoint side of the template editor: a template is a presentation whose slot shapes carry the
    /// tags User.MileNorType (the slot's type) and User.MileNorValue (its group number), as TemplateHelper
    /// reads them. Written from its callers and VisioTemplateController; no file of the project held it.
    /// </summary>
    public class PowerPointTemplateController : TemplateController
    {
        private readonly IPanelMenuController panelMenuController;
        /// <summary>
        /// Source prefixes that a stored type may start with, matched with StartsWith; none is a
        /// prefix of another, so at most one matches any type.
        /// </summary>
        private static readonly string[] sources = { "PlayInfo", "Catapult", "Hudl", "QwikCut", "DataFile" };

        /// <summary>
        /// Static and set by every constructor, so all instances use the application passed to the
        /// most recent one.
        /// </summary>
        public static _Application Application { get; private set; }

        /// <summary>The first shape of the selection; null when no shape is selected.</summary>
        private Shape activeShape = null;

        public PowerPointTemplateController(_Application application, IPanelMenuController panelMenuController, ILicenseManager licenseManager) : base(licenseManager)
        {
            Application = application;
            this.panelMenuController = panelMenuController;
        }

        public override string DefaultTemplateFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor4", "Templates", "PowerPoint");

        public override string TemplateSearchFilter => "*.ppt*";

        public override bool IsOneShapeSelected => activeShape != null;

        public override string ActiveGroupNo => GetTag("User.MileNorValue");

        /// <summary>The source prefix of the slot's type ("HudlDown" gives "Hudl"); other types whole.</summary>
        public override string ActiveType
        {
            get
            {
                var type = GetTag("User.MileNorType");
                if (string.IsNullOrEmpty(type)) return type;
                // "HudlDown" gives "Hudl"; a type such as "Title", which starts with no source, is
                // returned whole.
                return Array.Find(sources, s => type.StartsWith(s)) ?? type;
            }
        }

        /// <summary>What follows the source prefix ("HudlDown" gives "Down"); other types whole.</summary>
        public override string ActiveTypePlayInfo
        {
            get
            {
                var type = GetTag("User.MileNorType");
                if (string.IsNullOrEmpty(type)) return type;
                var source = Array.Find(sources, s => type.StartsWith(s));
                // "HudlDown" gives "Down"; a bare "Hudl" gives an empty string; a type with no
                // source prefix is returned whole.
                return source == null ? type : type.Substring(source.Length);
            }
        }

        /// <summary>Adds an empty rectangle to the slide, to be tagged as a slot.</summary>
        public override void AddContainer()
        {
            var slide = GetActiveSlide();
            if (slide != null)
            {
                var shapes = slide.Shapes;
                // The rectangle is 200 by 150 points with its corner at 10,10; the reference is
                // released at once and the shape stays on the slide.
                var container = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 200, 150);
                Marshal.ReleaseComObject(container);
                Marshal.ReleaseComObject(shapes);
                Marshal.ReleaseComObject(slide);
            }
        }

        public override void Apply(string groupNo, string type, string extendedType)
        {
            if (activeShape != null)
            {
                var tags = activeShape.Tags;
                // The stored type joins the two parts, so "Hudl" and "Down" become "HudlDown",
                // which ActiveType and ActiveTypePlayInfo split again by the source prefix.
                tags.Add("User.MileNorType", type + extendedType);
                tags.Add("User.MileNorValue", groupNo);
                Marshal.ReleaseComObject(tags);
                var textFrame = activeShape.TextFrame;
                var textRange = textFrame.TextRange;
                // Labels the shape with the part that names it and its group, for example
                // "Down:3", or "Title:3" when extendedType is empty.
                textRange.Text = string.Format("{0}:{1}", string.IsNullOrEmpty(extendedType) ? type : extendedType, groupNo);
                Marshal.ReleaseComObject(textRange);
                Marshal.ReleaseComObject(textFrame);
            }
        }

        public override void Clear()
        {
            if (activeShape != null)
            {
                var tags = activeShape.Tags;
                // Only the tags go; the label text written by Apply stays on the shape.
                tags.Delete("User.MileNorType");
                tags.Delete("User.MileNorValue");
                Marshal.ReleaseComObject(tags);
            }
        }

        public override void NewTemplate()
        {
            var presentations = Application.Presentations;
            var presentation = presentations.Add(MsoTriState.msoTrue);
            Marshal.ReleaseComObject(presentation);
            Marshal.ReleaseComObject(presentations);
        }

        public override void OpenTemplate(FileInfo fileInfo)
        {
            var presentations = Application.Presentations;
            // Opens read-write as the named file and in a window, so the template can be edited
            // and saved in place.
            var presentation = presentations.Open(fileInfo.FullName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
            Marshal.ReleaseComObject(presentation);
            Marshal.ReleaseComObject(presentations);
        }

        /// <summary>Saves in place only a template already in the template folder; anything else goes through Save As.</summary>
        public override void SaveTemplate()
        {
            var presentation = Application.ActivePresentation;
            if (presentation != null)
            {
                // Path is the folder without the file name, compared ignoring case; an unsaved
                // presentation has an empty Path, so it goes to Save As.
                if (!string.IsNullOrEmpty(presentation.Path) && string.Equals(presentation.Path, TemplateFolder, StringComparison.OrdinalIgnoreCase))
                {
                    presentation.Save();
                }
                else
                {
                    SaveAs(presentation);
                }
                // Runs after either branch, including when the Save As dialog was cancelled.
                ChangeTemplatePath();
                Marshal.ReleaseComObject(presentation);
            }
        }

        public override void SaveTemplateAs()
        {
            var presentation = Application.ActivePresentation;
            if (presentation != null)
            {
                SaveAs(presentation);
                ChangeTemplatePath();
                Marshal.ReleaseComObject(presentation);
            }
        }

        public override void SelectionChanged(object hostObj)
        {
            // Drops the previous shape's reference before holding another, so at most one is held
            // at a time.
            if (activeShape != null) Marshal.ReleaseComObject(activeShape);
            activeShape = null;

            if (hostObj is Selection selection && selection.Type == PpSelectionType.ppSelectionShapes)
            {
                var shapeRange = selection.ShapeRange;
                if (shapeRange.Count > 0)
                {
                    // ShapeRange is indexed from 1, so this is the first shape of the selection.
                    activeShape = shapeRange[1];
                }
                Marshal.ReleaseComObject(shapeRange);
            }
        }

        /// <summary>The selected shape's tag; null when no shape is selected, empty when it has no such tag.</summary>
        private string GetTag(string name)
        {
            if (activeShape == null) return null;
            var tags = activeShape.Tags;
            var value = tags[name];
            Marshal.ReleaseComObject(tags);
            return value;
        }

        private void SaveAs(Presentation presentation)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Title = "Enter new Template Name";
                sfd.DefaultExt = "pptx";
                sfd.Filter = "PowerPoint Presentation|*.pptx";
                sfd.InitialDirectory = TemplateFolder;
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // Only on OK; cancelling leaves the presentation unsaved and unchanged.
                    presentation.SaveAs(sfd.FileName);
                }
            }
        }

        private Slide GetActiveSlide()
        {
            Slide result = null;
            var activeWindow = Application.ActiveWindow;
            if (activeWindow != null)
            {
                var view = activeWindow.View;
                try
                {
                    // Reading Slide can throw when the window's view holds no slide; the empty
                    // catch leaves result null, so AddContainer does nothing.
                    result = view.Slide;
                }
                catch
                {
                }
                Marshal.ReleaseComObject(view);
                Marshal.ReleaseComObject(activeWindow);
            }
            return result;
        }
    }
}
