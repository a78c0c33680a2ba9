/*
 * Drives the add-in's export, convert, merge, Excel and manager jobs against a PowerPoint or Visio
 * host built in process, and checks the files, slides, pages and dialog titles each job leaves
 * behind. Each test starts a host with the add-in module, builds its documents or template library
 * in a fresh temp folder, and runs the job through Answering. Answering fills in and clicks each
 * modal dialog by its control names or private fields as the dialog comes up. UseTemplateLibrary
 * swaps the settings' "Templates" library for that folder and hands back the action that restores
 * it. Every finally block disposes the host window and deletes the folder, after restoring the
 * library where one was swapped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using MileNor.Playbook.Interfaces;
using OfficeHost;
using Xunit;
using Ppt = Microsoft.Office.Interop.PowerPoint;
using Vis = Microsoft.Office.Interop.Visio;

namespace MileNor.Tests.Playbook
{
    /// <summary>
    /// Jobs A9-A13 of the Playbook add-in (export, convert, merge, Excel, advanced), each from the add-in's
    /// start in the host example. The licence server's stand-in refuses, so the ribbon tab stays hidden: each
    /// test calls what the button's handler calls, the registered IPlaybookUIController.
    /// </summary>
    public class ExportJobTests
    {
        /// <summary>
        /// Every host starts with the same add-in module type, so each test loads the add-in as the
        /// host would.
        /// </summary>
        private static Host Start(HostApp app) => Host.Start(app, typeof(MileNor.Playbook.Addin.AddinModule));

        /// <summary>
        /// Only "vis" picks Visio; any other string, "ppt" included, gives PowerPoint.
        /// </summary>
        private static Host Start(string officeType) => Start(officeType == "vis" ? new VisioApp() : new PowerPointApp());

        // A second slide or page holding a text shape, named (the slide's note, the page's name) as its text.
        private static void AddPage(Host host, string text)
        {
            // In PowerPoint the slide is inserted at index 2, after the first slide. In Visio,
            // Pages.Add appends a page at the end.
            if (host.App.Application is Ppt.Application app)
            {
                var slide = app.ActivePresentation.Slides.Add(2, Ppt.PpSlideLayout.ppLayoutBlank);
                slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 40).TextFrame.TextRange.Text = text;
                slide.SetSlideNote(text);
            }
            else
            {
                var page = ((Vis.Application)host.App.Application).ActiveDocument.Pages.Add();
                page.DrawRectangle(1, 1, 3, 2).Text = text;
                page.Name = text;
            }
        }

        /// <summary>
        /// Resolved from the registry on every access, so a test always gets the controller that
        /// its own Start registered.
        /// </summary>
        private static IPlaybookUIController UI => ServiceRegistry.Get<IPlaybookUIController>();

        /// <summary>
        /// Controls.Find with true searches nested containers too. Single throws when no control,
        /// or more than one, has the name, so a renamed or duplicated control fails the test
        /// instead of being skipped.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Reads a private instance field declared on the form's runtime type by reflection. If no
        /// field has that name, GetField returns null and GetValue throws.
        /// </summary>
        private static T Field<T>(Form form, string name) => (T)form.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// Flattens the control tree depth first, each control followed by all of its descendants,
        /// so buttons nested inside panels can be found by text.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>Runs the job while answering each modal form as it comes up; returns the titles of the forms
        /// that came up (modal ones and toasts).</summary>
        private static List<string> Answering(Action job, Action<Form> answer)
        {
            // Titles in the order OnIdle first saw each form, toasts included, for the tests to
            // assert on.
            var seen = new List<string>();
            // Seeded with the forms already open, so only forms the job opens are recorded or
            // answered. HashSet.Add returns false for a form already handled, so each form is
            // processed once.
            var answered = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Exception failure = null;
            // The Idle event also fires inside a dialog's own modal loop. That is how a form shown
            // by ShowDialog can be answered while the job is still blocked in that call.
            void OnIdle(object sender, EventArgs e)
            {
                // ToList snapshots the open forms, because answering one can close it or open
                // another while the loop runs.
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && answered.Add(f)).ToList())
                {
                    seen.Add(form.Text);
                    // Only modal forms are passed to answer. Non-modal ones such as a completion
                    // toast are only recorded.
                    try { if (form.Modal) answer(form); }
                    catch (Exception ex) { failure = failure ?? ex; form.DialogResult = DialogResult.Cancel; }
                }
            }
            Application.Idle += OnIdle;
            // One more pass of the message loop after the job returns, before the handler is
            // removed.
            try { job(); Application.DoEvents(); }
            finally { Application.Idle -= OnIdle; }
            // The wrapped exception lists every title seen, so a failure shows which dialog was
            // being answered.
            if (failure != null) throw new Exception("answering " + string.Join(", ", seen), failure);
            return seen;
        }

        /// <summary>A template library of one template, "Two Up": a slide or page of two drawing slots (or "One Up" of
        /// one), as the add-in's settings name it; returns what puts the settings' template libraries back.</summary>
        private static Action UseTemplateLibrary(string folder, string officeType = "ppt", int slots = 2)
        {
            // The slot count selects the file name, so a one-slot and a two-slot library can sit
            // side by side in one folder.
            var name = slots == 1 ? "One Up" : "Two Up";
            if (officeType == "vis")
            {
                var drawing = new Vis.Application().Documents.Add("");
                for (var slot = 1; slot <= slots; slot++)
                {
                    // The slots sit side by side without overlapping. Slot 1 spans x 1 to 4, and
                    // slot 2 spans 4+1=5 to 4+4=8.
                    var shape = drawing.Pages[1].DrawRectangle(1 + 4 * (slot - 1), 1, 4 + 4 * (slot - 1), 4);
                    // The user cells mark each rectangle as a drawing slot and give its 1-based
                    // slot number. No value holds '=', so Split yields exactly name and value.
                    foreach (var cell in new[] { "MileNorType=Drawing", "MileNorValue=" + slot, "msvStructureType=Container" })
                        shape.SetUserProperty(cell.Split('=')[0], cell.Split('=')[1]);
                }
                drawing.SaveAs(Path.Combine(folder, name + ".vsdx"));
                drawing.Close();
            }
            else
            {
                var template = new Ppt.Application().Presentations.Add();
                var shapes = template.Slides.Add(1, Ppt.PpSlideLayout.ppLayoutBlank).Shapes;
                for (var slot = 1; slot <= slots; slot++)
                {
                    // The slots are 320 wide at a 340 step. Slot 1 covers 20 to 340 and slot 2
                    // covers 360 to 680, leaving a 20 point gap.
                    var shape = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 20 + 340 * (slot - 1), 100, 320, 240);
                    // The tags give the PowerPoint template the same slot markers that the Visio
                    // user cells give.
                    shape.Tags.Add("User.MileNorType", "Drawing");
                    shape.Tags.Add("User.MileNorValue", slot.ToString());
                }
                template.SaveAs(Path.Combine(folder, name + ".pptx"));
                template.Close();
            }
            var libraries = ServiceRegistry.SettingsService.Default.Libraries.Libraries;
            // The current list is captured before the swap. It is null when the settings had no
            // "Templates" entry, and the restore action then removes the key instead of setting
            // it.
            libraries.TryGetValue("Templates", out var templates);
            // The whole "Templates" entry is replaced, so the only template library the add-in
            // sees is the test folder.
            libraries["Templates"] = new List<JALRITECLibrary> { new JALRITECLibrary(folder) };
            return () => { if (templates == null) libraries.Remove("Templates"); else libraries["Templates"] = templates; };
        }

        // A9: the export dialog first refuses a range past the last slide or page, then exports the one asked for.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void ExportWritesTheSlidesOfTheRange(string officeType)
        {
            // A Guid in "N" form (32 hex digits, no hyphens) gives each run its own folder, so
            // parallel or leftover runs cannot collide.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-a9-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = Start(officeType);
            try
            {
                Assert.Empty(host.Errors);
                // The deck or drawing now has two slides or pages, so a range of "2" is valid and
                // "9" is past the end.
                AddPage(host, "Blast");

                var seen = Answering(UI.ExportFile, form =>
                {
                    // Any other dialog is dismissed with No, except the range error, which gets OK
                    // so the export form stays open for the second try.
                    if (form.Name != "ExportForm")
                    {
                        form.DialogResult = form.Text == "Invalid range" ? DialogResult.OK : DialogResult.No;
                        return;
                    }
                    Find<ButtonEdit>(form, "editExportFolder").EditValue = folder;
                    Find<TextEdit>(form, "txtFileName").Text = "Plays";
                    Find<RadioGroup>(form, "rgRange").EditValue = "range";
                    // Order matters: "9" first, so the range error shows before the valid export.
                    // The form is reused for both clicks.
                    foreach (var range in new[] { "9", "2" })
                    {
                        Find<TextEdit>(form, "txtRange").Text = range;
                        Find<SimpleButton>(form, "btnExport").PerformClick();
                    }
                });

                Assert.Contains("Invalid range", seen);
                Assert.Contains("Export Completed", seen);
                // Single also proves that the refused range wrote no file. Both host types are
                // expected to produce .pptx output.
                var file = Directory.GetFiles(folder, "*.pptx").Single();
                // The export is read back through Aspose.Slides rather than the host, and the file
                // must hold exactly the one slide of range "2".
                using (var exported = new Aspose.Slides.Presentation(file))
                    Assert.Equal(1, exported.Slides.Count);
            }
            finally
            {
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // Rendering a saved deck to pictures (as the transposed export renders its temporary deck)
        // closes the hidden presentation it opened.
        [Fact]
        public void PictureExportOfAFileClosesTheDeckItOpened()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-a9p-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = Start("ppt");
            try
            {
                var app = (Ppt.Application)host.App.Application;
                var deck = app.Presentations.Add();
                deck.Slides.Add(1, Ppt.PpSlideLayout.ppLayoutBlank);
                var file = Path.Combine(folder, "Plays.pptx");
                deck.SaveAs(file);
                deck.Close();
                // The count is taken after the source deck is closed, so any presentation left
                // open by the render would raise it.
                var open = app.Presentations.Count;

                // The rendered PNG files are deleted as they are enumerated, so the folder can be
                // removed in finally.
                foreach (var png in ServiceRegistry.ExportService.FileToPngs(file)) File.Delete(png);
                Assert.Equal(open, app.Presentations.Count);
            }
            finally
            {
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // A9 (and A13's export) with Transpose to Template: plays kept two a slide or page, exported into a one-slot
        // template with the notes (page names) for file names, give one file a play, named for the play it holds.
        [Theory]
        [InlineData("ppt", false)]
        [InlineData("vis", false)]
        [InlineData("ppt", true)]
        [InlineData("vis", true)]
        public void TransposedExportNamesEachFileForItsPlay(string officeType, bool advanced)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-a9t-" + Guid.NewGuid().ToString("N"))).FullName;
            var output = Directory.CreateDirectory(Path.Combine(folder, "Export")).FullName;
            var host = Start(officeType);
            // Only the first call's restore is kept. It captured the settings' original library,
            // while the second call captured the list the first one set, so restoring the first
            // puts the original back. The second call only adds "One Up" to the same folder.
            var restore = UseTemplateLibrary(folder, officeType);
            UseTemplateLibrary(folder, officeType, 1);
            try
            {
                var controller = ServiceRegistry.Get<IPlaybookController>();
                // The two-slot template is applied to the open file first, so the plays below fill
                // it two to a slide or page.
                controller.SelectedTemplateChanged(ServiceRegistry.Get<ITemplateService>().GetLibraryTemplateItems(new JALRITECLibrary(folder)).Single(x => x.NameToEdit == "Two Up"));
                controller.AddTemplate();
                foreach (var play in new[] { "Trips Right", "Counter Trey", "Blast" })
                {
                    // Each play is a small blank image file whose name gives the play's name, the
                    // name the exported files are expected to carry.
                    var file = Path.Combine(folder, play + ".png");
                    using (var bitmap = new System.Drawing.Bitmap(40, 20)) bitmap.Save(file);
                    Assert.True(controller.AddItem(MileNor.Playbook.Core.Factories.LibraryFactory.CreateItem(file)));
                }
                // Three plays in two slots fill two slides or pages, slots 1 and 2 on the first
                // and one slot on the second, hence the loop to 2. The notes or page names set
                // here differ from the play names, so the assertion shows which of the two names
                // the files get.
                var names = new[] { "Goal Line", "Red Zone" };
                if (host.App.Application is Ppt.Application app)
                    for (var n = 1; n <= 2; n++) app.ActivePresentation.Slides[n].SetSlideNote(names[n - 1]);
                else
                    for (var n = 1; n <= 2; n++) ((Vis.Application)host.App.Application).ActiveDocument.Pages[n].Name = names[n - 1];

                // The advanced branch opens the export form directly, and the other branch goes
                // through the ribbon controller. Both set the same options so they give the same
                // result.
                if (advanced)
                    Answering(() =>
                    {
                        using (var form = new MileNor.Playbook.Forms.PlaybookExportForm(controller))
                            form.ShowDialog();
                    }, form =>
                    {
                        if (!(form is MileNor.Playbook.Forms.PlaybookExportForm))
                        {
                            form.DialogResult = DialogResult.No;
                            return;
                        }
                        // Checking every page in the tree enables Next, and Next leads to the
                        // export options.
                        Field<SimpleButton>(form, "_btnCheckAll").PerformClick();
                        Field<SimpleButton>(form, "_btnNext").PerformClick();
                        Field<ButtonEdit>(form, "_editExportFolder").EditValue = output;
                        Field<TextEdit>(form, "_txtFileName").Text = "Plays";
                        Field<RadioGroup>(form, "_rgPage").EditValue = "slide";
                        Field<RadioGroup>(form, "_rgFileType").EditValue = "pptx";
                        Field<CheckEdit>(form, "_cbxUseNote").Checked = true;
                        Field<CheckEdit>(form, "_cbxTransform").Checked = true;
                        var templates = Field<ComboBoxEdit>(form, "_cmbTemplates");
                        // The one-slot template is the target, so each play is expected in its own
                        // file.
                        templates.SelectedItem = templates.Properties.Items.Cast<ITemplateItem>().Single(x => x.NameToEdit == "One Up");
                        Field<SimpleButton>(form, "_btnExport").PerformClick();
                    });
                else Answering(UI.ExportFile, form =>
                {
                    if (form.Name != "ExportForm")
                    {
                        form.DialogResult = DialogResult.No;
                        return;
                    }
                    Find<ButtonEdit>(form, "editExportFolder").EditValue = output;
                    Find<TextEdit>(form, "txtFileName").Text = "Plays";
                    Find<RadioGroup>(form, "rgPage").EditValue = "slide";
                    Find<RadioGroup>(form, "rgFileType").EditValue = "pptx";
                    Find<CheckEdit>(form, "cbxUseNote").Checked = true;
                    Find<CheckEdit>(form, "cbxTransform").Checked = true;
                    var templates = Find<ComboBoxEdit>(form, "cmbTemplates");
                    templates.SelectedItem = templates.Properties.Items.Cast<ITemplateItem>().Single(x => x.NameToEdit == "One Up");
                    Find<SimpleButton>(form, "btnExport").PerformClick();
                });

                // The Export subfolder holds only exports, because the images and templates were
                // written to its parent. Three plays give three files, compared after sorting by
                // name.
                Assert.Equal(new[] { "Blast.pptx", "Counter Trey.pptx", "Trips Right.pptx" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(x => x));
            }
            finally
            {
                restore();
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // A12: the Excel export first refuses an export without columns, then writes the names (the
        // slide notes, the page names) of the slides or pages of its range.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void ExportToExcelWritesTheSlideNames(string officeType)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-a12-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = Start(officeType);
            try
            {
                if (host.App.Application is Ppt.Application app)
                    app.ActivePresentation.Slides[1].SetSlideNote("Trips Right");
                AddPage(host, "Blast");
                var output = Path.Combine(folder, "Plays.xlsx");

                var seen = Answering(UI.ExportToExcel, form =>
                {
                    if (form.Name != "ExportToExcelForm")
                    {
                        // The "No columns" error gets OK so the form stays open for the second
                        // export, and other dialogs get No.
                        form.DialogResult = form.Text == "No columns" ? DialogResult.OK : DialogResult.No;
                        return;
                    }
                    Find<ButtonEdit>(form, "editOutputFile").EditValue = output;
                    // All four listed columns are unchecked before the first click, so it is
                    // refused with "No columns".
                    foreach (var column in new[] { "cbxName", "cbxTitle", "cbxFileName", "cbxFullPath" })
                        Find<CheckEdit>(form, column).Checked = false;
                    Find<SimpleButton>(form, "btnExport").PerformClick();
                    // The second click checks only the name column among those four and limits the
                    // range to "2", the slide or page named "Blast".
                    Find<CheckEdit>(form, "cbxName").Checked = true;
                    Find<RadioGroup>(form, "rgRange").EditValue = "range";
                    Find<TextEdit>(form, "txtRange").Text = "2";
                    Find<SimpleButton>(form, "btnExport").PerformClick();
                });

                Assert.Contains("No columns", seen);
                using (var book = new ClosedXML.Excel.XLWorkbook(output))
                    Assert.Equal(new[] { "Blast" }, book.Worksheets.First().Column(1).CellsUsed().Skip(1).Select(c => c.GetString()));
            }
            finally
            {
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // A11: two decks or drawings merged, in the listed order, onto the end of the open presentation or drawing.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void MergeFilesAddsTheDecksToTheOpenPresentation(string officeType)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-a11-" + Guid.NewGuid().ToString("N"))).FullName;
            // The source files are written before the host starts, each play's name put as text in
            // its one slide or page.
            var files = new[] { "Trips", "Blast" }.Select(play =>
            {
                var file = Path.Combine(folder, play + (officeType == "vis" ? ".vsdx" : ".pptx"));
                if (officeType == "vis")
                {
                    var drawing = new Vis.Application().Documents.Add("");
                    drawing.Pages[1].DrawRectangle(1, 1, 3, 2).Text = play;
                    drawing.SaveAs(file);
                    drawing.Close();
                    return file;
                }
                var source = new Ppt.Application().Presentations.Add();
                source.Slides.Add(1, Ppt.PpSlideLayout.ppLayoutBlank)
                    .Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 40).TextFrame.TextRange.Text = play;
                source.SaveAs(file);
                source.Close();
                return file;
            }).ToList();
            var host = Start(officeType);
            try
            {
                // Starts true, so the assertion fails unless the handler ran and read the button's
                // state.
                var mergeEnabledWithoutFiles = true;
                Answering(UI.MergeFiles, form =>
                {
                    // Dialogs other than the merge form, such as a completion message, are
                    // accepted with OK.
                    if (form.Text != "Merge Files")
                    {
                        form.DialogResult = DialogResult.OK;
                        return;
                    }
                    var merge = All(form).OfType<SimpleButton>().Single(b => b.Text == "Merge");
                    // The Merge button is read before any file is listed, so the test checks that
                    // it starts disabled.
                    mergeEnabledWithoutFiles = merge.Enabled;
                    var list = form.Controls.OfType<ListBoxControl>().Single();
                    // Files are added in the listed order, Trips then Blast, which the expected
                    // page order below follows.
                    files.ForEach(f => list.Items.Add(f));
                    form.Controls.OfType<CheckEdit>().Single(c => c.Text == "Merge into the open document").Checked = true;
                    merge.PerformClick();
                });

                Assert.False(mergeEnabledWithoutFiles);
                // Takes the first and third tab-separated fields of each dump line, the slide or
                // page name and its text, and keeps lines whose third field is non-empty.
                var texts = host.Dump().Split('\n').Select(l => l.Split('\t')).Where(l => l.Length > 2 && l[2] != "").Select(l => l[0] + ":" + l[2]);
                // Visio keeps each merged page's name, made unique.
                Assert.Equal(officeType == "vis" ? new[] { "Page-1 (1):Trips", "Page-1 (2):Blast" } : new[] { "Slide 2:Trips", "Slide 3:Blast" }, texts);
            }
            finally
            {
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // A13 Export, run as the handler runs it after the advanced licence check: the pages picked
        // in the tree are exported, one file each.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void AdvancedExportWritesThePickedPages(string officeType)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-a13-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = Start(officeType);
            try
            {
                AddPage(host, "Blast");
                // Starts true so the assertion fails unless the dialog handler ran and read the
                // Next button's state.
                var nextWithNothingPicked = true;
                var seen = Answering(() =>
                {
                    using (var form = new MileNor.Playbook.Forms.PlaybookExportForm(ServiceRegistry.Get<IPlaybookController>()))
                        form.ShowDialog();
                }, form =>
                {
                    if (!(form is MileNor.Playbook.Forms.PlaybookExportForm))
                    {
                        form.DialogResult = DialogResult.No;
                        return;
                    }
                    // Read before anything is checked in the tree: Next must start disabled.
                    nextWithNothingPicked = Field<SimpleButton>(form, "_btnNext").Enabled;
                    Field<SimpleButton>(form, "_btnCheckAll").PerformClick();
                    Field<SimpleButton>(form, "_btnNext").PerformClick();
                    Field<ButtonEdit>(form, "_editExportFolder").EditValue = folder;
                    Field<TextEdit>(form, "_txtFileName").Text = "Plays";
                    Field<SimpleButton>(form, "_btnExport").PerformClick();
                });

                Assert.False(nextWithNothingPicked);
                Assert.Contains("Export Completed", seen);
                // Two slides or pages are checked and each goes to its own .pptx file.
                Assert.Equal(2, Directory.GetFiles(folder, "*.pptx").Length);
            }
            finally
            {
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // A10 Convert Template: each slide of the open presentation goes into a drawing slot of the
        // template picked from the template library, in a new file.
        [Fact]
        public void ConvertTemplatePutsTheSlidesIntoTheTemplatesSlots()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-a10-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = Start(new PowerPointApp());
            var restore = UseTemplateLibrary(folder);
            try
            {
                var deck = ((Ppt.Application)host.App.Application).ActivePresentation;
                // The host's first slide already holds a shape, which gets the text "Trips".
                // Together with "Blast" on the new slide, that gives two slides for the two slots.
                deck.Slides[1].Shapes[1].TextFrame.TextRange.Text = "Trips";
                deck.Slides.Add(2, Ppt.PpSlideLayout.ppLayoutBlank)
                    .Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 40).TextFrame.TextRange.Text = "Blast";
                var output = Path.Combine(folder, "Converted.pptx");
                var convertWithoutFile = true;

                Answering(UI.ConvertTemplate, form =>
                {
                    if (form.Text != "Convert to Template")
                    {
                        form.DialogResult = DialogResult.No;
                        return;
                    }
                    var convert = All(form).OfType<SimpleButton>().Single(b => b.Text == "Convert");
                    convertWithoutFile = convert.Enabled;
                    // The exact type check keeps only a plain ButtonEdit and skips editors derived
                    // from it, so Single finds the output-file box.
                    form.Controls.OfType<ButtonEdit>().Single(c => c.GetType() == typeof(ButtonEdit)).EditValue = output;
                    convert.PerformClick();
                });

                // The Convert button must start disabled before an output file is given.
                Assert.False(convertWithoutFile);
                // Reopened in a separate application, two slides must land as two pictures on the
                // one slide of the "Two Up" template.
                var converted = new Ppt.Application().Presentations.Open(output);
                Assert.Equal(1, converted.Slides.Count);
                Assert.Equal(2, converted.Slides[1].Shapes.Cast<Ppt.Shape>().Count(x => x.Type == MsoShapeType.msoPicture));
            }
            finally
            {
                restore();
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // A13 Manager, run as the handler runs it after the advanced licence check: a page of the
        // template picked in the manager goes into the presentation or drawing when the changes are applied.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void AdvancedManagerStagesATemplatePage(string officeType)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-a13m-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = Start(officeType);
            var restore = UseTemplateLibrary(folder, officeType);
            try
            {
                var applyWithNoChange = true;
                Answering(() =>
                {
                    using (var form = new MileNor.Playbook.Forms.PlaybookManagerForm(ServiceRegistry.Get<IPlaybookController>()))
                        form.ShowDialog();
                }, form =>
                {
                    // Dialogs other than the manager, such as a confirmation, are accepted with
                    // OK.
                    if (!(form is MileNor.Playbook.Forms.PlaybookManagerForm))
                    {
                        form.DialogResult = DialogResult.OK;
                        return;
                    }
                    // Read before any change is staged: Save must start disabled.
                    applyWithNoChange = Field<SimpleButton>(form, "_btnSave").Enabled;
                    Field<SimpleButton>(form, "_btnAddTemplate").PerformClick();
                    Field<SimpleButton>(form, "_btnSave").PerformClick();
                    // Closing the form ends ShowDialog, so the job returns once the changes are
                    // saved.
                    form.Close();
                });

                Assert.False(applyWithNoChange);
                // The empty title slide or first page takes the template.
                if (host.App.Application is Ppt.Application app)
                {
                    Assert.Equal(1, app.ActivePresentation.Slides.Count);
                    // After applying, there is still one slide, and it carries the template's two
                    // drawing slots.
                    Assert.Equal(2, app.ActivePresentation.Slides[1].Shapes.Cast<Ppt.Shape>().Count(x => x.Tags["User.MileNorType"] == "Drawing"));
                }
                else
                {
                    var pages = ((Vis.Application)host.App.Application).ActiveDocument.Pages;
                    Assert.Equal(1, pages.Count);
                    // The Visio result is checked the same way, through the slots' user cells
                    // instead of tags.
                    Assert.Equal(2, pages[1].Shapes.Cast<Vis.Shape>().Count(x => x.GetUserPropertyAsString("MileNorType") == "Drawing"));
                }
            }
            finally
            {
                restore();
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // A10 Convert to PowerPoint (offered in Visio only), up to where it opens PowerPoint beside Visio through
        // COM, which Mono lacks: the plays that the add-in put into the drawing's template are what it converts.
        [Fact]
        public void ConvertToPowerPointReadsThePlaysOfTheDrawing()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-a10v-" + Guid.NewGuid().ToString("N"))).FullName;
            // The template and the play are built in a Visio application of their own, before the
            // host starts.
            var visio = new Vis.Application();
            var document = visio.Documents.Add("");
            var slot = visio.ActivePage.DrawRectangle(1, 1, 5, 4);
            // One slot with the same user cells UseTemplateLibrary writes, so the template service
            // lists it as a drawing template.
            foreach (var cell in new[] { "MileNorType=Drawing", "MileNorValue=1", "msvStructureType=Container" })
                slot.SetUserProperty(cell.Split('=')[0], cell.Split('=')[1]);
            var templates = Directory.CreateDirectory(Path.Combine(folder, "Templates")).FullName;
            document.SaveAs(Path.Combine(templates, "One Up.vsdx"));
            document.Close();
            document = visio.Documents.Add("");
            visio.ActivePage.DrawRectangle(1, 1, 2, 2).Text = "QB";
            var play = Path.Combine(folder, "Trips.vsdx");
            document.SaveAs(play);
            document.Close();
            var host = Start(new VisioApp());
            try
            {
                var controller = ServiceRegistry.Get<IPlaybookController>();
                // The Templates folder holds only "One Up.vsdx", so Single finds that template.
                controller.SelectedTemplateChanged(ServiceRegistry.Get<ITemplateService>().GetLibraryTemplateItems(new JALRITECLibrary(templates)).Single());
                controller.AddTemplate();
                // AddItem puts the play into the template's single slot on the host's drawing.
                Assert.True(controller.AddItem(new VisioItem(play)));

                // The items read back from the active drawing must lead back to the play file that
                // filled the slot.
                var items = ServiceRegistry.Get<ITemplateExportService>().GetItemsFromActiveFile(ExportRange.GetRangeForCount(1));

                Assert.Equal(play, items.Single().FilePath);
            }
            finally
            {
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // Go Army Edge's SVG export of a Visio play with Use Notes: the page name is the title, as in the
        // other exports, not the play's title shape. The export opens the play in a hidden Visio, which the
        // service finds through a ProgID lookup that Mono lacks: the test hands it the stand-in's.
        [Fact]
        public void SvgExportWithNotesTitlesThePlayByItsPageName()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-a9s-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = Start("vis");
            try
            {
                var office = ServiceRegistry.Get<MileNor.Core.Interfaces.IOfficeApplicationService>();
                // The private field is set by reflection before the export, so the service uses
                // this invisible Visio instance when it opens the play.
                office.GetType().GetField("_visioInvisibleApp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(office, new Vis.InvisibleApp());
                var drawing = new Vis.Application().Documents.Add("");
                // The page name and the text shape differ, so the title shows which of the two the
                // export took.
                drawing.Pages[1].Name = "Goal Line";
                drawing.Pages[1].DrawRectangle(1, 6, 5, 7).Text = "Trips Right";
                var play = Path.Combine(folder, "Trips.vsdx");
                drawing.SaveAs(play);
                drawing.Close();

                var item = (ILibraryItem)new VisioItem(play);
                // UseNotes is the option under test, and the title must then be the page name
                // "Goal Line" rather than the shape text "Trips Right".
                var exported = item.GenerateSVGExportItem(true, new MileNor.Playbook.Core.Models.FillOptions { UseNotes = true }, new MileNor.Integrations.Core.Models.GoArmyEdge.GAESettings());

                Assert.Equal("Goal Line", exported.Title);
            }
            finally
            {
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // Applying a template to the open drawing (the template service's ActiveFileToTemplate) leaves the
        // drawing open, its first page holding the template's slot.
        [Fact]
        public void ActiveFileToTemplateKeepsTheDrawingOpen()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-a10t-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = Start("vis");
            var restore = UseTemplateLibrary(folder, "vis", 1);
            try
            {
                var visio = (Vis.Application)host.App.Application;
                var drawing = visio.ActiveDocument;
                var service = ServiceRegistry.Get<ITemplateExportService>();
                // The service method is private, so it is found and invoked by reflection with the
                // template path, null, and default fill options.
                service.GetType().GetMethod("ActiveFileToTemplate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(service, new object[] { Path.Combine(folder, "One Up.vsdx"), null, new MileNor.Playbook.Core.Models.FillOptions() });

                // The same document object must still be in the application's Documents after the
                // template is applied.
                Assert.Contains(drawing, visio.Documents.Cast<Vis.Document>());
                // "One Up" has one slot, so exactly one drawing slot must sit on the first page.
                Assert.Equal(1, drawing.Pages[1].Shapes.Cast<Vis.Shape>().Count(x => x.GetUserPropertyAsString("MileNorType") == "Drawing"));
            }
            finally
            {
                restore();
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }
    }
}
