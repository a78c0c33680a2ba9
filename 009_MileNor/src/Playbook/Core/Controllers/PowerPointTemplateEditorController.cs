/*
 * Places Playbook template items onto the active PowerPoint slide as tagged shapes, reads those
 * tags back from the current selection, and opens or closes template presentations. Each added
 * shape gets custom tags (User.MileNorType, User.MileNorValue and, depending on the item, library,
 * file and column-set tags), and SelectedItem rebuilds a selected-item description from exactly
 * those tags, so the tag names written in AddTemplateItems and read in SelectedItem must match.
 * Drawings and templates go through a shared builder that groups a hidden picture with a
 * transparent, labelled rectangle. Nearly every method releases the PowerPoint COM objects it
 * obtained in a finally block, so references are dropped even when a call throws.
 */
using Microsoft.Office.Interop.PowerPoint;
using DevExpress.XtraEditors;
using MileNor.Core.Extensions;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace MileNor.Playbook.Core.Controllers
{
    /// <summary>
    /// PowerPoint implementation of the template editor; the base class exposes these protected
    /// overrides only through ITemplateEditorController.
    /// </summary>
    public class PowerPointTemplateEditorController : TemplateEditorController
    {
        /// <summary>
        /// PowerPoint application that every slide, shape and presentation call starts from; the
        /// constructor rejects null.
        /// </summary>
        private readonly Microsoft.Office.Interop.PowerPoint._Application _app;

        #region Properties

      
        /// <summary>
        /// EMF placeholder picture stored beside the executing assembly; AddDrawingBox creates it
        /// on first use if it does not exist.
        /// </summary>
        protected string PlaceHolderPath
        {
            get => Path.Combine(
                Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location),
                "Slide1.emf");
        }

        /// <summary>
        /// Slide coordinates for the first item of group 1; later groups are shifted from here.
        /// </summary>
        private readonly int startTop = 100;
        private readonly int startLeft = 100;

        /// <summary>
        /// Diagonal shift per group number, so each group is placed below and to the right of the
        /// previous one.
        /// </summary>
        private readonly int offsetIncrement = 30;
        /// <summary>
        /// Describes the selected shape only when exactly one shape is selected, it is found on the
        /// active slide by name, and it carries a non-empty User.MileNorType tag; in every other
        /// case the result is null.
        /// </summary>
        protected override ISelectedTemplateItem SelectedItem
        {
            get
            {
                Slide slide = null;
                Shapes shapes = null;
                Shape shape = null;

                try
                {
                    // Names of the currently selected shapes; may be null when nothing usable is
                    // selected.
                    var selectedShapeNames = _app.GetSelectedShapeNames();

                    if (selectedShapeNames != null && selectedShapeNames.Count == 1 && _app.TryGetActiveSlide(out slide))
                    {
                        shapes = slide.Shapes;
                        
                        if (selectedShapeNames != null && selectedShapeNames.Count == 1 && shapes.TryGetShapeByName(selectedShapeNames[0], out shape))
                        {
                            // Shapes without this tag were not created by AddTemplateItems and are
                            // treated as not selected.
                            var shapeTemplateItemType = shape.GetTag("User.MileNorType");
                            if (!string.IsNullOrEmpty(shapeTemplateItemType))
                            {
                                var valueTag = shape.GetTag("User.MileNorValue");
                                var shapeTemplateLibrary = shape.GetTag("User.MileNorTemplateLibrary");
                                var shapeTemplateFile = shape.GetTag("User.MileNorTemplateFile");
                                var shapeColumnSet = shape.GetTag("User.MileNorColumnSet");
                                // The group number is stored as text; a missing or non-numeric tag
                                // becomes -1, so tag "4" gives 4 and tag "" gives -1.
                                int? groupNo = int.TryParse(valueTag, out int parsedGroupNo) ? parsedGroupNo : (int?)null;

                                return new PowerPointSelectedTemplateItem(
                                    selectedShapeNames[0],
                                    shapeTemplateItemType,
                                    groupNo.HasValue ? groupNo.Value : -1,
                                    shapeTemplateLibrary,
                                    shapeTemplateFile,
                                    shapeColumnSet);
                            }
                        }
                    }

                    // Reached when the selection count is not one, no active slide exists, the
                    // name is not found, or the type tag is empty.
                    return null;
                }
                finally
                {
                    // Releasing the COM wrappers for shape, shapes and slide keeps these
                    // PowerPoint objects from being held until garbage collection.
                    if (shape != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                    if (shapes != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                    if (slide != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
                }
            }
        }

        #endregion Properties

        #region Constructor

        // Constructor
        public PowerPointTemplateEditorController(Microsoft.Office.Interop.PowerPoint._Application app)
        {
            _app = app ?? throw new ArgumentNullException(nameof(app), "PowerPoint application instance cannot be null.");
        }

        #endregion Constructor

        #region Methods

        #region Protected Helper Methods

        /// <summary>
        /// Adds one shape per item (one per column for column items) to the active slide, stacking
        /// them vertically at the group's offset and tagging each with its type and group number;
        /// nothing happens if there is no active slide.
        /// </summary>
        protected override void AddTemplateItems(int groupNo, List<TemplateItem> itemsToAdd)
        {
            Slide slide = null;
            Shapes shapes = null;

            try
            {
                // Group 1 starts at (100, 100) and group 3 at 100 + 2 * 30 = 160 for both top and
                // left; top is then advanced per shape.
                var top = startTop + ((groupNo - 1) * offsetIncrement);
                var left = startLeft + ((groupNo - 1) * offsetIncrement);

                if (_app.TryGetActiveSlide(out slide))
                {
                    shapes = slide.Shapes;

                    foreach (var item in itemsToAdd)
                    {
                        switch (item.ItemType)
                        {
                            // Count and Title items become plain text boxes with the
                            // group-specific text.
                            case "Count":
                            case "Title":
                                {
                                    Shape titleShape = null;
                                    try
                                    {
                                        // Add text box to the slide
                                        titleShape = AddTextBox(shapes, item.GetItemText(groupNo),
                                            new Point(left, top), item.Size);

                                        // These tags are what SelectedItem and ApplyGroupNo later
                                        // read back to recognize and update the shape.
                                        titleShape.SetTag("User.MileNorType", item.ItemType);
                                        titleShape.SetTag("User.MileNorValue", groupNo.ToString());
                                        // Moving top down by the item height keeps the next shape
                                        // from overlapping this one.
                                        top += item.Size.Height;
                                    }
                                    finally
                                    {
                                        if (titleShape != null)
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(titleShape);
                                    }
                                    break;
                                }
                            // A Drawing item is a labelled box around the placeholder picture
                            // rather than real content.
                            case "Drawing":
                                {
                                    Shape childShape = null;
                                    try
                                    {
                                        childShape = AddDrawingBox(slide, item.GetItemText(groupNo),
                                            new Point(left, top), item.Size);

                                        childShape.SetTag("User.MileNorType", item.ItemType);
                                        childShape.SetTag("User.MileNorValue", groupNo.ToString());
                                        top += item.Size.Height;
                                    }
                                    finally
                                    {
                                        if (childShape != null)
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(childShape);
                                    }
                                    break;
                                }
                            // A Template item embeds a picture exported from the template file,
                            // inside a labelled box.
                            case "Template":
                                {
                                    Shape childShape = null;
                                    try
                                    {
                                        childShape = AddTemplateBox(slide, item.GetItemText(groupNo),
                                            item.Template.FilePath, new Point(left, top), item.Size);

                                        childShape.SetTag("User.MileNorType", "Drawing");
                                        childShape.SetTag("User.MileNorValue", groupNo.ToString());
                                        childShape.SetTag("User.MileNorTemplateLibrary", item.TemplateLibrary.Name);
                                        childShape.SetTag("User.MileNorTemplateFile", item.Template.FilePath);
                                        top += item.Size.Height;
                                    }
                                    finally
                                    {
                                        if (childShape != null)
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(childShape);
                                    }
                                    break;
                                }
                            // Every other item type is treated as a column item, creating one text
                            // box per column, each stacked below the last.
                            default:
                                {
                                    foreach (var column in item.Columns)
                                    {
                                        Shape textShape = null;
                                        try
                                        {
                                            // Add text box to the slide
                                            textShape = AddTextBox(shapes, item.GetItemText(groupNo, column),
                                                new Point(left, top), item.Size);

                                            // The type tag is per column, and the column-set tag
                                            // lets SelectedTemplateItem strip the column-set
                                            // prefix from this type for display.
                                            textShape.SetTag("User.MileNorType", item.GetItemType(column));
                                            textShape.SetTag("User.MileNorValue", groupNo.ToString());
                                            textShape.SetTag("User.MileNorColumnSet", item.ColumnSetType);
                                            top += item.Size.Height;
                                        }
                                        finally
                                        {
                                            if (textShape != null)
                                                System.Runtime.InteropServices.Marshal.ReleaseComObject(textShape);
                                        }
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
            finally
            {
                // The slide's shapes collection and the slide are released after all items are
                // placed; individual shapes were already released in each case.
                if (shapes != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                if (slide != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
        }

        /// <summary>
        /// Changes the group number of the single selected shape: updates its value tag and, if its
        /// text has a "label:number" form, rewrites the number.
        /// </summary>
        protected override void ApplyGroupNo(int groupNo)
        {
            Slide slide = null;
            Shapes shapes = null;
            Shape shape = null;

            try
            {
                var selectedShapeNames = _app.GetSelectedShapeNames();

                if (selectedShapeNames != null && selectedShapeNames.Count == 1)
                {
                    if (_app.TryGetActiveSlide(out slide))
                    {
                        shapes = slide.Shapes;

                        if (shapes.TryGetShapeByName(selectedShapeNames[0], out shape))
                        {
                            // The tag is updated even when the text has no colon, so SelectedItem
                            // reports the new group number either way.
                            shape.SetTag("User.MileNorValue", groupNo.ToString());

                            var shapeText = shape.GetText();
                            if (!string.IsNullOrEmpty(shapeText))
                            {
                                // For text "Count:2" and groupNo 5 the new text is "Count:5"; only
                                // the part before the first colon is kept, so "a:b:c" becomes
                                // "a:5", and text without a colon is left unchanged.
                                var splits = shapeText.Split(':');
                                if (splits.Length > 1)
                                {
                                    var newText = $"{splits[0]}:{groupNo}";
                                    shape.SetText(newText);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (shape != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shape);
                if (shapes != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                if (slide != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(slide);
            }
        }
        /// <summary>
        /// Builds a Drawing box from the shared placeholder EMF, creating the file first if it is
        /// missing.
        /// </summary>
        private Shape AddDrawingBox(Slide slide, string text, Point point, System.Drawing.Size size)
        {
            if (!File.Exists(PlaceHolderPath))
            {
                // Create placeholder image in output folder
                _app.CreatePlaceholder(PlaceHolderPath);
            }

            return AddPictureContainerBox(PlaceHolderPath, slide, text, point, size);
        }

        /// <summary>
        /// Builds a Template box: exports the template file to an EMF, places it through
        /// AddPictureContainerBox, then deletes the exported file.
        /// </summary>
        private Shape AddTemplateBox(Slide slide, string text, string filePath, Point point, System.Drawing.Size size)
        {
            // Export the generated file to an emf without importing it to the library folder
            var outputFilename = _app.ExportToEmf(filePath);

            // Add picture with label box to the slide
            var shape = AddPictureContainerBox(outputFilename, slide, text, point, size);

            // Clean up exported drawing
            if (File.Exists(outputFilename))
            {
                // The picture is embedded rather than linked, so removing the exported file does
                // not affect the slide; a failed delete is ignored and the shape is still
                // returned.
                try
                {
                    File.Delete(outputFilename);
                }
                catch
                {
                    // Cannot do much here
                }
            }
            return shape;
        }

        /// <summary>
        /// Creates a hidden picture plus a transparent, borderless rectangle at the same position,
        /// groups them and puts the text on the group; the caller receives the group and is
        /// responsible for releasing it.
        /// </summary>
        private Shape AddPictureContainerBox(string filename, Slide slide, string text, Point point, System.Drawing.Size size)
        {
            // Fails before any shape is added, so a missing file leaves the slide unchanged.
            if (!File.Exists(filename))
            {
                // Throw file not found exception if drawing file is missing
                throw new FileNotFoundException("The specified drawing file was not found.", filename);
            }

            Shapes shapes = null;
            Shapes shapesRoot = null;
            Shape child = null;
            Shape parent = null;
            FillFormat fillFormat = null;
            LineFormat lineFormat = null;
            ShapeRange shapeRange = null;
            TextFrame textframe = null;
            TextRange textRange = null;

            try
            {
                // Add picture to the slide
                shapes = slide.Shapes;
                // Arguments are LinkToFile = false and SaveWithDocument = true, so the image is
                // copied into the presentation; width and height are 1 point.
                child = shapes.AddPicture(
                    filename,
                    Microsoft.Office.Core.MsoTriState.msoFalse,
                    Microsoft.Office.Core.MsoTriState.msoCTrue,
                    point.X,
                    point.Y,
                    1.0f, 1.0f);
                // The picture is hidden, so the rectangle defines the visible size and position of
                // the group.
                child.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;

                // The rectangle takes the requested item size and carries the label text.
                parent = shapes.AddShape(
                    Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle,
                    point.X,
                    point.Y,
                    size.Width,
                    size.Height);

                // Transparency 1 makes the fill fully transparent, so only the text is visible.
                fillFormat = parent.Fill;
                fillFormat.Transparency = 1f;

                lineFormat = parent.Line;
                lineFormat.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;

                textframe = parent.TextFrame;
                textRange = textframe.TextRange;
                // RGB value 0 sets the label font to black.
                textRange.Font.Color.RGB = 0;

                shapesRoot = slide.Shapes;

                // The range is built from the names of the two shapes just added, so grouping uses
                // exactly this pair.
                shapeRange = shapes.Range(new string[] { parent.Name, child.Name });
                var group = shapeRange.Group();
                // Setting text on the group after grouping attaches the label to the combined
                // shape.
                group.SetText(text);

                return group;
            }
            finally
            {
                // Only the child objects used to build the group are released here; the group
                // itself is returned unreleased.
                if (child != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(child);
                if (parent != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(parent);
                if (fillFormat != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(fillFormat);
                if (lineFormat != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(lineFormat);
                if (textframe != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(textframe);
                if (textRange != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(textRange);
                if (shapeRange != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shapeRange);
                if (shapes != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shapes);
                if (shapesRoot != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(shapesRoot);
            }
        }

        /// <summary>
        /// Adds a text box at the given location and size and sets its text; the caller releases
        /// the returned shape.
        /// </summary>
        private Shape AddTextBox(Microsoft.Office.Interop.PowerPoint.Shapes shapes, string text, Point location, System.Drawing.Size size)
        {
            // Add text box to the slide
            var textShape = shapes.AddTextBox(location, size);

            // Set the text in the text box
            textShape.SetText(text);
            return textShape;
        }

        /// <summary>
        /// Closes the active presentation after handling unsaved changes, then optionally opens a
        /// new empty one; returns false only when the user cancels.
        /// </summary>
        protected override bool EnsureFileSaved(bool openNew)
        {
            DocumentWindows windows = null;
            Presentation activePresentation = null;
            Presentation presentation = null;

            try
            {
                // No open windows means no presentation to close, and the method goes straight to
                // the openNew step.
                windows = _app.Windows;
                // If there are no windows, then no file is open either
                if (windows.Count > 0)
                {
                    // Only the active presentation is checked and closed; other open presentations
                    // are left alone.
                    activePresentation = _app.ActivePresentation;

                    // Check to see if the file is already saved
                    if (activePresentation.Saved == Microsoft.Office.Core.MsoTriState.msoFalse)
                    {
                        // Ask user to save changes to the file
                        var result = XtraMessageBox.Show("Do you want to save your changes to the file before continuing?", "Unsaved Presentation", System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
                        // Yes saves then closes, No discards changes then closes, and Cancel
                        // returns false with the presentation still open.
                        switch (result)
                        {
                            case System.Windows.Forms.DialogResult.Yes:
                                // Save the file
                                activePresentation.Save();
                                // Closing here lets the caller open a template or start a new
                                // presentation next.
                                activePresentation.Close();
                                break;
                            // Marking the presentation as saved makes Close discard the changes
                            // without PowerPoint asking again.
                            case System.Windows.Forms.DialogResult.No:
                                // Set the saved property to true to prevent the save dialog from showing
                                activePresentation.Saved = Microsoft.Office.Core.MsoTriState.msoTrue;
                                activePresentation.Close();
                                break;
                            // Returning here skips openNew, so no new presentation is created
                            // after a cancel.
                            case System.Windows.Forms.DialogResult.Cancel:
                                return false;
                        }
                    }
                    else
                    {
                        activePresentation.Close();
                    }
                }

                // If supposed to open a new document, then do so
                if (openNew)
                {
                    // The result of adding the presentation is ignored; the method still returns
                    // true.
                    _app.TryAddNewPresentation(out presentation);
                }
                // True means the previous presentation was closed or none was open.
                return true;
            }
            finally
            {
                if (activePresentation != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(activePresentation);
                if (presentation != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);
                if (windows != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(windows);
            }
        }

        /// <summary>
        /// Opens the template's file in PowerPoint; an exception from Open propagates to the
        /// caller, otherwise the result is true.
        /// </summary>
        protected override bool OpenTemplateFile(ITemplateItem templateItem)
        {
            Presentations presentations = null;
            Presentation presentation = null;

            try
            {
                presentations = _app.Presentations;
                // Arguments are ReadOnly = false, Untitled = false and WithWindow = true, so the
                // file opens editable, under its own name, in a visible window.
                presentation = presentations.Open(templateItem.FilePath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue);
                // Only the local wrapper is released; the opened presentation stays open in
                // PowerPoint.
                return true;
            }
            finally
            {
                if (presentation != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(presentation);
                if (presentations != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(presentations);
            }
        }


        #endregion Protected Helper Methods

        #endregion Methods
    }

    /// <summary>
    /// PowerPoint form of the selected item; all display logic is in SelectedTemplateItem.
    /// </summary>
    public class PowerPointSelectedTemplateItem : SelectedTemplateItem
    {
        public PowerPointSelectedTemplateItem(string shapeName, string templateItemType, int groupNo, string templateLibrary, string templateFile, string columnSet)
            : base(shapeName, templateItemType, groupNo, templateLibrary, templateFile, columnSet)
        {
        }
    }
}
