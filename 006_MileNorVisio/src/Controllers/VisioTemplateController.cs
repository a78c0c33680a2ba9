/*
 * Lets the user tag Visio shapes as template slots and manages template drawings. SelectionChanged
 * records the first selected shape of a visible drawing window, and the Active* properties, Apply
 * and Clear all act on that shape, so they only have an effect after a selection has been seen.
 * Apply writes a type and a group number into User cells and labels the shape "label:groupNo";
 * opening a template applies the same labels to untouched shapes. Other members add flat
 * containers from Visio's built-in stencil and create, open and save template documents. Each COM
 * object taken from Visio is released with Marshal.ReleaseComObject once it is no longer needed.
 */
using System;
using System.IO;
using System.Linq;
using Environment = System.Environment;
using Path = System.IO.Path;
using MileNor.Core.Models;
using Microsoft.Win32;
using Microsoft.Office.Interop.Visio;
using System.Text;
using MileNor.Visio.Helpers;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using VisioShape = Microsoft.Office.Interop.Visio.Shape;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;


namespace MileNor.Visio.Controllers
{
    /// <summary>
    /// Stores template tags in two User cells per shape: MileNorType holds a quoted string and
    /// MileNorValue holds the group number as a raw formula.
    /// </summary>
    public class VisioTemplateController : TemplateController
    {
        private readonly IPanelMenuController panelMenuController;

        /// <summary>
        /// Static with a private setter, so each construction overwrites the value for every
        /// instance and every other reader.
        /// </summary>
        public static IVApplication Application { get; private set; }

        /// <summary>
        /// Current target shape, or null. Only SelectionChanged sets it, and it releases the
        /// previous COM reference first, so this field owns one reference between selection
        /// changes.
        /// </summary>
        private VisioShape activeShape = null;

        public VisioTemplateController(IVApplication application, IPanelMenuController panelMenuController, ILicenseManager licenseManager) : base(licenseManager)
        {
            Application = application;
            this.panelMenuController = panelMenuController;
        }

        /// <summary>
        /// The Personal special folder is used, plus MileNor4\Templates and a host-specific folder.
        /// A parsed Version below 15 selects Visio2010, so "14.0" gives ...\Templates\Visio2010 and
        /// "16.0" gives ...\Templates\Visio. A version string that does not parse keeps Visio.
        /// </summary>
        public override string DefaultTemplateFolder
        {
            get
            {
                var folder = "Visio";
                if (double.TryParse(Application.Version, out var version))
                {
                    if (version < 15)
                    {
                        folder = "Visio2010";
                    }
                }
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MileNor4", "Templates", folder);
            }
        }

        public override bool IsOneShapeSelected
        {
            get { return activeShape != null; }
        }

        public override string ActiveGroupNo
        {
            get { return GetGroupNo(activeShape); }
        }

        /// <summary>
        /// Collapses a stored type that begins with one of five known prefixes to the prefix alone,
        /// testing them in order so the first match wins. For example, stored "PlayInfoDown"
        /// returns "PlayInfo". A type with none of the prefixes passes through unchanged, and null
        /// comes back when no shape is active or it has no type cell.
        /// </summary>
        public override string ActiveType
        {
            get
            {
                var type = GetType(activeShape);
                if (!string.IsNullOrEmpty(type))
                {
                    if (type.StartsWith("PlayInfo"))
                    {
                        type = "PlayInfo";
                    }
                    else if (type.StartsWith("Catapult"))
                    {
                        type = "Catapult";
                    }
                    else if (type.StartsWith("Hudl"))
                    {
                        type = "Hudl";
                    }
                    else if (type.StartsWith("QwikCut"))
                    {
                        type = "QwikCut";
                    }
                    else if (type.StartsWith("DataFile"))
                    {
                        type = "DataFile";
                    }
                }
                return type;
            }
        }

        /// <summary>
        /// Counterpart of ActiveType that returns what follows the matched prefix. "PlayInfoDown"
        /// gives "Down", and a bare "Hudl" gives an empty string. Unlike GetExtendedType, a type
        /// with no known prefix is returned whole instead of null.
        /// </summary>
        public override string ActiveTypePlayInfo
        {
            get
            {
                var type = GetType(activeShape);
                if (!string.IsNullOrEmpty(type))
                {
                    if (type.StartsWith("PlayInfo"))
                    {
                        type = type.Substring("PlayInfo".Length);
                    }
                    else if (type.StartsWith("Catapult"))
                    {
                        type = type.Substring("Catapult".Length);
                    }
                    else if (type.StartsWith("Hudl"))
                    {
                        type = type.Substring("Hudl".Length);
                    }
                    else if (type.StartsWith("QwikCut"))
                    {
                        type = type.Substring("QwikCut".Length);
                    }
                    else if (type.StartsWith("DataFile"))
                    {
                        type = type.Substring("DataFile".Length);
                    }
                }
                return type;
            }
        }

        /// <summary>
        /// The trailing wildcard matches both the older .vsd and the newer .vsdx drawing files.
        /// </summary>
        public override string TemplateSearchFilter
        {
            get { return "*.vsd*"; }
        }

        /// <summary>
        /// Drops a container from Visio's built-in US-unit containers stencil, opened hidden, onto
        /// the active page. It then flattens the container: no heading style, no automatic resizing
        /// and zero margin. Nothing happens when there is no active page.
        /// </summary>
        public override void AddContainer()
        {
            var activePage = Application.ActivePage;
            if (activePage != null)
            {
                Documents stencils = null;
                Document stencil = null;
                Masters masters = null;
                Master master = null;
                VisioShape container = null;
                ContainerProperties containerProperties = null;

                try
                {
                    var path = Application.GetBuiltInStencilFile(VisBuiltInStencilTypes.visBuiltInStencilContainers, VisMeasurementSystem.visMSUS);
                    stencils = Application.Documents;
                    stencil = stencils.OpenEx(path, (short)VisOpenSaveArgs.visOpenHidden);

                    Array names = new string[0];
                    masters = stencil.Masters;
                    masters.GetNames(out names);

                    // Takes whichever of "Plain" or "Container 1" comes first in the stencil's
                    // name list; if neither name is present, master stays null when it is passed
                    // to DropContainer.
                    foreach (string name in names)
                    {
                        if (name == "Plain")
                        {
                            master = masters["Plain"];
                            break;
                        }

                        if (name == "Container 1")
                        {
                            master = masters["Container 1"];
                            break;
                        }
                    }

                    // Passing null as the target shapes drops an empty container instead of
                    // wrapping any existing shapes.
                    container = activePage.DropContainer(master, null);
                    containerProperties = container.ContainerProperties;
                    containerProperties.HeadingStyle = 0;
                    containerProperties.ResizeAsNeeded = VisContainerAutoResize.visContainerAutoResizeNone;
                    containerProperties.SetMargin(VisUnitCodes.visInches, 0.0);
                }
                finally
                {
                    if (stencil != null) stencil.Close();
                    if(containerProperties != null) Marshal.ReleaseComObject(containerProperties);
                    if (container != null) Marshal.ReleaseComObject(container);
                    if (master != null) Marshal.ReleaseComObject(master);
                    if (masters != null) Marshal.ReleaseComObject(masters);
                    if (stencil != null) Marshal.ReleaseComObject(stencil);
                    if (stencils != null) Marshal.ReleaseComObject(stencils);
                    if (activePage != null) Marshal.ReleaseComObject(activePage);
                }
            }
        }

        /// <summary>
        /// Tags the active shape and does nothing when no shape is selected. Each User row is
        /// created on first use and reused afterwards, so applying twice overwrites the tag instead
        /// of adding rows. Example: type "PlayInfo", extendedType "Down" and groupNo "3" store the
        /// quoted string "PlayInfoDown" and the formula 3, and set the text to "Down:3".
        /// </summary>
        public override void Apply(string groupNo, string type, string extendedType)
        {
            if (activeShape != null)
            {
                short row;
                if (activeShape.CellExistsU["User.MileNorType", (short)VisExistsFlags.visExistsAnywhere] == 0)
                {
                    row = activeShape.AddNamedRow((short)VisSectionIndices.visSectionUser, "MileNorType", (short)VisRowTags.visTagDefault);
                }
                else
                {
                    row = activeShape.CellsRowIndex["User.MileNorType"];
                }
                var cell = activeShape.CellsSRC[(short)VisSectionIndices.visSectionUser, row, (short)VisCellIndices.visUserValue];
                if (!string.IsNullOrEmpty(extendedType))
                {
                    // The extension is concatenated onto the type, which is why the readers split
                    // it back off by matching the known prefixes.
                    cell.FormulaU = QuoteString(type + extendedType);
                }
                else
                {
                    cell.FormulaU = QuoteString(type);
                }
                Marshal.ReleaseComObject(cell);


                if (activeShape.CellExistsU["User.MileNorValue", (short)VisExistsFlags.visExistsAnywhere] == 0)
                {
                    row = activeShape.AddNamedRow((short)VisSectionIndices.visSectionUser, "MileNorValue", (short)VisRowTags.visTagDefault);
                }
                else
                {
                    row = activeShape.CellsRowIndex["User.MileNorValue"];
                }
                cell = activeShape.CellsSRC[(short)VisSectionIndices.visSectionUser, row, (short)VisCellIndices.visUserValue];
                // groupNo is written unquoted as a formula, so it must be an expression Visio
                // accepts, such as a number. GetGroupNo later reads this formula text back.
                cell.FormulaU = groupNo;
                Marshal.ReleaseComObject(cell);

                // The label prefers the extended type over the base type, matching the labels
                // InitializeSlotText writes when a template is opened.
                if (!string.IsNullOrEmpty(extendedType))
                {
                    activeShape.Text = string.Format("{0}:{1}", extendedType, groupNo);
                }
                else
                {
                    activeShape.Text = string.Format("{0}:{1}", type, groupNo);
                }

                // Group shapes that are containers get the same flat container settings as AddContainer.
                if (activeShape.Type == (int)VisShapeTypes.visTypeGroup)
                {
                    var containerProperties = activeShape.ContainerProperties;
                    if (containerProperties != null)
                    {
                        containerProperties.HeadingStyle = 0;
                        containerProperties.ResizeAsNeeded = VisContainerAutoResize.visContainerAutoResizeNone;
                        containerProperties.SetMargin(VisUnitCodes.visInches, 0.0);
                        Marshal.ReleaseComObject(containerProperties);
                    }
                }
            }
        }

        /// <summary>
        /// Hands the active shape, which is null when nothing is selected, to ShapeHelper together
        /// with the true flag.
        /// </summary>
        public override void Clear()
        {
            ShapeHelper.ClearUserDefinedCells(activeShape, true);
        }

        /// <summary>
        /// An empty template name creates a blank drawing. Only the COM references are released
        /// here, so the new document stays open in Visio.
        /// </summary>
        public override void NewTemplate()
        {
            var documents = Application.Documents;
            var document = documents.Add("");
            Marshal.ReleaseComObject(document);
            Marshal.ReleaseComObject(documents);
        }

        /// <summary>
        /// Labels the tagged shapes of the opened document before the references are dropped.
        /// </summary>
        public override void OpenTemplate(FileInfo fileInfo)
        {
            var documents = Application.Documents;
            var document = documents.Open(fileInfo.FullName);
            InitializeSlotText(document);
            Marshal.ReleaseComObject(document);
            Marshal.ReleaseComObject(documents);
        }

        /// <summary>
        /// Saves in place only when the document already sits directly in TemplateFolder. An
        /// unsaved document, or one stored elsewhere, goes through the SaveAs dialog instead.
        /// ChangeTemplatePath runs afterwards on every path, including a cancelled dialog.
        /// </summary>
        public override void SaveTemplate()
        {
            var document = Application.ActiveDocument;
            if (document != null)
            {
                var version = document.Version;

                if (version == VisDocVersions.visVersionUnsaved)
                {
                    SaveAs();
                }
                else
                {
                    var directoryPath = Path.GetDirectoryName(document.FullName);
                    // Both sides are lower-cased so the folder match ignores case. Only the
                    // containing directory is compared, so a file in a subfolder of TemplateFolder
                    // takes the dialog branch.
                    if (directoryPath.ToLower() == TemplateFolder.ToLower())
                    {
                        document.Save();
                    }
                    else
                    {
                        SaveAs();
                    }
                }

                ChangeTemplatePath();

                Marshal.ReleaseComObject(document);
            }
        }

        public override void SaveTemplateAs()
        {
            SaveAs();
            ChangeTemplatePath();
        }

        /// <summary>
        /// Only a visible drawing window yields a shape; a stencil window, a hidden window or a
        /// host object that is not a Window leaves activeShape null. With several shapes selected,
        /// index 1 (Visio collections start at one) becomes the active one.
        /// </summary>
        public override void SelectionChanged(object hostObj)
        {
            if (activeShape != null) Marshal.ReleaseComObject(activeShape);
            activeShape = null;

            var window = hostObj as Window;

            if (window != null && window.Type == (int)(VisWinTypes.visDrawing) && window.Visible)
            {
                var selection = window.Selection;
                if (selection != null)
                {
                    if (selection.Count > 0)
                    {
                        activeShape = selection[1];
                    }
                    Marshal.ReleaseComObject(selection);
                }
            }
        }

        #region "Private Methods"

        /// <summary>
        /// Removes one quote from each end; a value not enclosed in quotes (a plain number, an
        /// empty formula) is returned as it stands.
        /// </summary>
        private string UnQuoteString(string value)
        {
            if (value.Length < 2 || !value.StartsWith("\"") || !value.EndsWith("\"")) return value;
            StringBuilder sb = new StringBuilder(value);
            sb.Remove(0, 1);
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Wrapping the value in double quotes makes Visio store it as a string literal, for
        /// example PlayInfoDown becomes "PlayInfoDown". UnQuoteString strips these quotes when
        /// reading.
        /// </summary>
        private string QuoteString(string value)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("\"");
            sb.Append(value);
            sb.Append("\"");
            return sb.ToString();
        }

        /// <summary>
        /// Offers a .vsdx name, starting the dialog in TemplateFolder, and saves only on OK.
        /// Cancelling leaves the active document as it was.
        /// </summary>
        private void SaveAs()
        {
            var document = Application.ActiveDocument;
            if (document != null)
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Title = "Enter new Template Name";
                    sfd.DefaultExt = "vsdx";
                    sfd.Filter = "Visio Drawing|*.vsdx";
                    sfd.InitialDirectory = this.TemplateFolder;

                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        document.SaveAs(sfd.FileName);
                    }
                }

                Marshal.ReleaseComObject(document);
            }
        }

        /// <summary>
        /// Visits every shape on the first page only, from index 1 through Count. A shape that has
        /// both a type and a group number gets the same "label:groupNo" text Apply writes, but only
        /// when its text is blank or exactly "Heading", so labels the user has edited are kept. For
        /// example, type "Hudl" with group 2 and blank text becomes "Hudl:2", because
        /// GetExtendedType returns an empty string for a bare prefix.
        /// </summary>
        private void InitializeSlotText(Document document)
        {
            var pages = document.Pages;
            if(pages != null && pages.Count > 0)
            {
                var page = pages[1];
                if(page != null)
                {
                    var shapes = page.Shapes;
                    if (shapes != null && shapes.Count > 0)
                    {
                        for (int i = 1; i <= shapes.Count; ++i)
                        {
                            var shape = shapes[i];

                            var type = GetType(shape);
                            var extendedType = GetExtendedType(shape);
                            var groupNo = GetGroupNo(shape);
                            if (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(groupNo))
                            {
                                if (string.IsNullOrWhiteSpace(shape.Text) || shape.Text == "Heading")
                                {
                                    if (!string.IsNullOrWhiteSpace(extendedType))
                                    {
                                        shape.Text = string.Format("{0}:{1}", extendedType, groupNo);
                                    }
                                    else
                                    {
                                        shape.Text = string.Format("{0}:{1}", type, groupNo);
                                    }
                                }
                            }
                            Marshal.ReleaseComObject(shape);
                        }
                        Marshal.ReleaseComObject(shapes);
                    }
                    Marshal.ReleaseComObject(page);
                }
                Marshal.ReleaseComObject(pages);
            }
        }

        /// <summary>
        /// Returns the raw formula text of User.MileNorValue, or null when there is no shape or no
        /// such cell. visExistsAnywhere also counts a cell the shape inherits from its master.
        /// </summary>
        private string GetGroupNo(VisioShape shape)
        {
            string result = null;
            if (shape != null)
            {
                if (shape.CellExistsU["User.MileNorValue", (short)VisExistsFlags.visExistsAnywhere] != 0)
                {
                    var cell = shape.CellsU["User.MileNorValue"];
                    result = cell.FormulaU;
                    Marshal.ReleaseComObject(cell);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the type with its surrounding quotes removed, so a formula holding "HudlX" in
        /// quotes yields HudlX. The result is null when there is no shape or no type cell.
        /// </summary>
        private string GetType(VisioShape shape)
        {
            string result = null;
            if (shape != null)
            {
                if (shape.CellExistsU["User.MileNorType", (short)VisExistsFlags.visExistsAnywhere] != 0)
                {
                    var cell = shape.CellsU["User.MileNorType"];
                    result = UnQuoteString(cell.FormulaU);
                    Marshal.ReleaseComObject(cell);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the text after the first matching known prefix: "CatapultSpeed" gives "Speed",
        /// and a bare "Catapult" gives an empty string. The result is null when the cell is
        /// missing, empty or starts with none of the prefixes.
        /// </summary>
        private string GetExtendedType(VisioShape shape)
        {
            string result = null;

            if (shape != null)
            {
                if (shape.CellExistsU["User.MileNorType", (short)VisExistsFlags.visExistsAnywhere] != 0)
                {
                    var cell = shape.CellsU["User.MileNorType"];
                    var value = UnQuoteString(cell.FormulaU);
                    if (!string.IsNullOrEmpty(value) && value.StartsWith("PlayInfo"))
                    {
                        result = value.Substring("PlayInfo".Length);
                    }
                    else if (!string.IsNullOrEmpty(value) && value.StartsWith("Catapult"))
                    {
                        result = value.Substring("Catapult".Length);
                    }
                    else if (!string.IsNullOrEmpty(value) && value.StartsWith("Hudl"))
                    {
                        result = value.Substring("Hudl".Length);
                    }
                    else if (!string.IsNullOrEmpty(value) && value.StartsWith("QwikCut"))
                    {
                        result = value.Substring("QwikCut".Length);
                    }
                    else if (!string.IsNullOrEmpty(value) && value.StartsWith("DataFile"))
                    {
                        result = value.Substring("DataFile".Length);
                    }
                    Marshal.ReleaseComObject(cell);
                }
            }

            return result;
        }

        #endregion

    }
}
