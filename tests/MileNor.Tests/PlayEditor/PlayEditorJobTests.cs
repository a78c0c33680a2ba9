/*
 * Runs the play editor's jobs end to end against automated PowerPoint and Visio, each test body
 * running on its own STA thread. Each test builds documents through interop and registers the
 * add-in's services in the shared ServiceRegistry through Register, Start or StartVisio, which add
 * the controller last. It then drives the controller or a pane and checks the resulting slides,
 * pages or exported files, often reading them back with Aspose.Slides. Every test works in a fresh
 * GUID-named temp folder, and its finally deletes the play editor's settings file and that folder,
 * so the next test starts from default settings.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.Core.Services;
using MileNor.PlayEditor.Controllers;
using MileNor.PlayEditor.Forms;
using MileNor.PlayEditor.Pages;
using MileNor.PlayEditor.Interfaces;
using IPlayEditorController = MileNor.PlayEditor.Interfaces.IPlayEditorController;
using ItemStyling = MileNor.PlayEditor.Models.ItemStyling;
using MileNor.PlayEditor.Models;
using MileNor.PlayEditor.Services;
using Xunit;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace MileNor.Tests.PlayEditor
{
    /// <summary>The play editor's jobs in PowerPoint (the Office stand-in), its services registered as the add-in's Startup registers them.</summary>
    public class PlayEditorJobTests
    {
        /// <summary>
        /// Fills ServiceRegistry in a fixed order: the add-in environment for the host app, the
        /// export and configuration services, then the office type. Settings are loaded only after
        /// the settings file is deleted, so Load cannot pick up a file left by an earlier test;
        /// they are then registered as IPlayEditorSettings and passed to Initialize.
        /// </summary>
        private static void Register(object app, IExportService export, IConfigurationService configuration, string officeType)
        {
            // Resolved by name with throwOnError true, so a missing type or assembly fails here
            // instead of yielding null.
            var environment = Type.GetType("MileNor.Playbook.Addin.AddInEnvironment, 003_MileNorCore", true);
            // Activator passes the app and the three strings positionally, so their order and
            // types must match a constructor of that type or CreateInstance throws.
            ServiceRegistry.Add((IAddInEnvironment)Activator.CreateInstance(environment, app, "Play Editor Test", "1.0", "MileNorPlayEditorTest"));
            ServiceRegistry.Add(export);
            ServiceRegistry.Add(configuration);
            // The callers in this class pass "ppt" for PowerPoint and "vis" for Visio.
            AddInSettings.SetOfficeType(officeType);
            DeleteSettingsFile();
            MileNor.PlayEditor.Settings.Load();
            // Both the registry and Initialize receive Settings.Default as it stands after Load.
            ServiceRegistry.Add<IPlayEditorSettings>(MileNor.PlayEditor.Settings.Default);
            ServiceRegistry.Initialize(MileNor.PlayEditor.Settings.Default);
        }

        private static IPlayEditorController Start(Application app)
        {
            // PowerPoint path: registers the PowerPoint export and configuration services with
            // "ppt", then creates the controller for app and adds it to the registry before
            // returning it.
            Register(app, new ExportPowerPointService(app), new PlayEditorConfigurationService(), "ppt");
            IPlayEditorController controller = new PowerPointPlayEditorController(app);
            ServiceRegistry.Add(controller);
            return controller;
        }

        // Each test starts from the play editor's default settings.
        private static void DeleteSettingsFile()
        {
            // The path comes from a fresh Settings instance through IAddInSettings; the file and
            // its ".bak" companion are each removed only when present, so a missing file is not an
            // error.
            var file = ((IAddInSettings)new MileNor.PlayEditor.Settings()).AddinSettingsFile;
            foreach (var f in new[] { file, file + ".bak" })
                if (File.Exists(f)) File.Delete(f);
        }

        /// <summary>
        /// Runs body on a new single-threaded-apartment thread and blocks until it ends, because
        /// the Office COM objects and WinForms controls used here expect STA.
        /// </summary>
        private static void OnSta(Action body)
        {
            Exception failure = null;
            // An exception from body is caught on that thread and stored; an unhandled exception
            // on a plain thread would end the process instead of failing the test.
            var thread = new Thread(() => { try { body(); } catch (Exception ex) { failure = ex; } });
            // Must come before Start; the apartment state cannot be changed once the thread is
            // running.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // The original exception is kept as the inner exception, so its message and stack are
            // still reported.
            if (failure != null) throw new Exception("failed on the STA thread", failure);
        }

        // A drawings library of one slide, named "Trips" in its note.
        private static void SaveDrawingsLibrary(Application app, string folder)
        {
            // Builds a one-slide library, saves it as Formations.pptx in folder and closes it, so
            // only the saved file remains for the library loader.
            var source = app.Presentations.Add();
            var drawing = source.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            drawing.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 40).TextFrame.TextRange.Text = "Trips Right";
            // The note "Trips" is what later shows as the library item's Name, while the shape
            // text stays "Trips Right".
            drawing.SetSlideNote("Trips");
            source.SaveAs(Path.Combine(folder, "Formations.pptx"));
            source.Close();
        }

        // A15: a drawing chosen from a drawings library is put on the open slide, and the slide is
        // exported back out as a play file.
        [Fact]
        public void DrawingFromTheLibraryGoesOnTheSlideAndIsSavedAsAPlay()
        {
            // The GUID in "N" format gives 32 hex digits without dashes, so repeated or parallel
            // runs never share a folder.
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pe-" + Guid.NewGuid().ToString("N"))).FullName;
            var libraryFolder = Directory.CreateDirectory(Path.Combine(root, "Drawings")).FullName;
            try
            {
                OnSta(() =>
                {
                    var app = new Application();
                    SaveDrawingsLibrary(app, libraryFolder);
                    // The playbook is added after the library source is closed, so it is the only
                    // presentation open when the controller starts.
                    var playbook = app.Presentations.Add();
                    playbook.Slides.Add(1, PpSlideLayout.ppLayoutBlank);

                    var controller = Start(app);
                    var folder = new JALRITECLibrary(libraryFolder);
                    // Loading "DrawingLibrary" from the folder must yield exactly one library
                    // holding exactly one item, as the Single calls require.
                    var library = controller.LoadPlayEditorLibraries("DrawingLibrary", folder).Single();
                    var item = library.Items.Single();
                    // Adding the item needs an ItemStyling built from the registered settings, the
                    // item's name and this library's own settings; the drawing lands on the blank
                    // slide 1.
                    item.Add(new ItemStyling(ServiceRegistry.Get<IPlayEditorSettings>(), item.Name, controller.GetLibrarySettings("DrawingLibrary", folder, library)));

                    Assert.Equal("Trips", item.Name);
                    Assert.Equal("Trips Right", playbook.Slides[1].Shapes.Cast<Shape>().Single().TextFrame.TextRange.Text);

                    // Exports slide 1 only, as pptx, into root\Plays, which does not exist
                    // beforehand; files lists the written paths and exactly one is expected.
                    Assert.True(controller.TryExportActiveFile(Path.Combine(root, "Plays"), "file", "pptx", false, false, new[] { 1 }, null, out var files));
                    // Aspose.Slides reads the written file apart from PowerPoint, so the assertion
                    // checks what actually reached disk.
                    using (var saved = new Aspose.Slides.Presentation(files.Single()))
                        Assert.Equal("Trips Right", saved.Slides[0].Shapes.OfType<Aspose.Slides.IAutoShape>().Single().TextFrame.Text);
                    // Unloaded inside the STA body, before the finally deletes the folder the
                    // library came from.
                    controller.UnLoadPlayEditorLibraries(new[] { library });
                });
            }
            finally
            {
                // Runs on the test thread after OnSta has returned or thrown.
                DeleteSettingsFile();
                Directory.Delete(root, true);
            }
        }

        // A library set to add, not update: a drawing added while the slide holds a play goes on a
        // new slide, which auto naming names after the drawing.
        [Fact]
        public void DrawingAddedToAUsedSlideGoesOnANewNamedSlide()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pe-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                OnSta(() =>
                {
                    var app = new Application();
                    // The library file is saved straight into root, so root serves as both library
                    // folder and temp root.
                    SaveDrawingsLibrary(app, root);
                    var playbook = app.Presentations.Add();
                    // Slide 1 already holds a "Blast" textbox, so it counts as a used slide when
                    // the drawing is added.
                    playbook.Slides.Add(1, PpSlideLayout.ppLayoutBlank)
                        .Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 40).TextFrame.TextRange.Text = "Blast";

                    var controller = Start(app);
                    var settings = ServiceRegistry.Get<IPlayEditorSettings>();
                    // Set on the registered settings before the item is added; auto naming is what
                    // gives the new slide its note.
                    settings.AutoNamePlays = true;
                    var folder = new JALRITECLibrary(root);
                    var library = controller.LoadPlayEditorLibraries("DrawingLibrary", folder).Single();
                    var librarySettings = controller.GetLibrarySettings("DrawingLibrary", folder, library);
                    // With OnAdd "add" the drawing goes on a new slide 2 instead of onto slide 1;
                    // this same librarySettings object is then handed to ItemStyling.
                    librarySettings.OnAdd = "add";
                    var item = library.Items.Single();
                    item.Add(new ItemStyling(settings, item.Name, librarySettings));

                    Assert.Equal(2, playbook.Slides.Count);
                    Assert.Equal("Blast", playbook.Slides[1].Shapes.Cast<Shape>().Single().TextFrame.TextRange.Text);
                    Assert.Equal("Trips Right", playbook.Slides[2].Shapes.Cast<Shape>().Single().TextFrame.TextRange.Text);
                    // Only the start of the note is checked, against the library item's name
                    // "Trips".
                    Assert.StartsWith("Trips", playbook.Slides[2].GetSlideNote());
                    controller.UnLoadPlayEditorLibraries(new[] { library });
                });
            }
            finally
            {
                DeleteSettingsFile();
                Directory.Delete(root, true);
            }
        }

        // A15 in Visio: a drawing (a page of a drawings library) is put on the open page.
        [Fact]
        public void VisioDrawingFromTheLibraryGoesOnThePage()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pe-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                OnSta(() =>
                {
                    var app = new Microsoft.Office.Interop.Visio.Application();
                    var source = app.Documents.Add("");
                    app.ActivePage.Name = "Trips";
                    // DrawRectangle takes two corner points, giving a half-unit square from (1,1)
                    // to (1.5,1.5) labelled "QB".
                    app.ActivePage.DrawRectangle(1, 1, 1.5, 1.5).Text = "QB";
                    source.SaveAs(Path.Combine(root, "Formations.vsdx"));
                    source.Close();
                    // Created after the library source is closed, so it is the active document
                    // whose active page receives the drawing.
                    var playbook = app.Documents.Add("");

                    // Start is typed for PowerPoint, so the same registration is repeated here
                    // with the Visio services and "vis", then the Visio controller is added.
                    Register(app, new ExportVisioService(app), new PlayEditorConfigurationServiceForVisio(), "vis");
                    IPlayEditorController controller = new VisioPlayEditorController(app);
                    ServiceRegistry.Add(controller);

                    var folder = new JALRITECLibrary(root);
                    var library = controller.LoadPlayEditorLibraries("DrawingLibrary", folder).Single();
                    var item = library.Items.Single();
                    item.Add(new ItemStyling(ServiceRegistry.Get<IPlayEditorSettings>(), item.Name, controller.GetLibrarySettings("DrawingLibrary", folder, library)));

                    Assert.Equal("Trips", item.Name);
                    // The page only has to hold a shape reading "QB"; other shapes on it do not
                    // matter.
                    Assert.Contains("QB", app.ActivePage.Shapes.Cast<Microsoft.Office.Interop.Visio.Shape>().Select(x => x.Text));
                    controller.UnLoadPlayEditorLibraries(new[] { library });
                });
            }
            finally
            {
                DeleteSettingsFile();
                Directory.Delete(root, true);
            }
        }

        // A Visio playbook of two named pages, saved, with the play editor started on it.
        private static IPlayEditorController StartVisio(Microsoft.Office.Interop.Visio.Application app, string file)
        {
            var playbook = app.Documents.Add("");
            var pages = playbook.Pages;
            // Visio's Pages collection is 1-based, so pages[1] is the new document's first page;
            // the added page follows it, giving Trips then Blast, each with one labelled
            // rectangle.
            pages[1].Name = "Trips";
            pages[1].DrawRectangle(1, 1, 1.5, 1.5).Text = "Trips";
            var second = pages.Add();
            second.Name = "Blast";
            second.DrawRectangle(1, 1, 1.5, 1.5).Text = "Blast";
            // Saved before registration, so the active document has the full path the
            // whole-document export test compares against.
            playbook.SaveAs(file);
            Register(app, new ExportVisioService(app), new PlayEditorConfigurationServiceForVisio(), "vis");
            IPlayEditorController controller = new VisioPlayEditorController(app);
            ServiceRegistry.Add(controller);
            return controller;
        }

        // The play editor's vsdx export of the active Visio document (its success message is closed).
        private static string[] ExportVisio(IPlayEditorController controller, string folder, int[] range)
        {
            // Closes every visible MessageViewForm whenever the UI thread goes idle, so the
            // export's success message does not wait for a click.
            void OnIdle(object sender, EventArgs e)
            {
                // ToList copies the matches first, because closing a form changes OpenForms while
                // it is being enumerated.
                foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<MileNor.Core.Forms.MessageViewForm>().Where(f => f.Visible).ToList())
                    form.Close();
            }
            // Attached only for the export call and detached in finally, so a failed export does
            // not leave the handler on Idle.
            System.Windows.Forms.Application.Idle += OnIdle;
            try
            {
                // A null range exports every page; an array such as { 2 } names the 1-based pages
                // to write.
                Assert.True(controller.TryExportActiveFile(folder, "file", "vsdx", false, false, range, null, out var files));
                return files.ToArray();
            }
            finally { System.Windows.Forms.Application.Idle -= OnIdle; }
        }

        // A vsdx export of the whole Visio document writes its pages to the export folder, and the
        // open document keeps its own file.
        [Fact]
        public void VisioExportOfTheWholeDocumentKeepsTheOpenFile()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pe-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                OnSta(() =>
                {
                    var app = new Microsoft.Office.Interop.Visio.Application();
                    var file = Path.Combine(root, "Playbook.vsdx");
                    var controller = StartVisio(app, file);

                    var files = ExportVisio(controller, Path.Combine(root, "Plays"), null);

                    // The active document is still Playbook.vsdx after the export, so the app is
                    // not left on the exported copy.
                    Assert.Equal(file, app.ActiveDocument.FullName);
                    var exported = app.Documents.Open(files.Single());
                    // The exported file must hold both pages, Trips then Blast, in their original
                    // order.
                    Assert.Equal(new[] { "Trips", "Blast" }, exported.Pages.Cast<Microsoft.Office.Interop.Visio.Page>().Select(x => x.Name));
                });
            }
            finally
            {
                DeleteSettingsFile();
                Directory.Delete(root, true);
            }
        }

        // A vsdx export of a page range that leaves out page 1 writes just the pages asked for.
        [Fact]
        public void VisioExportOfAPageRangeWritesOnlyThosePages()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pe-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                OnSta(() =>
                {
                    var app = new Microsoft.Office.Interop.Visio.Application();
                    var controller = StartVisio(app, Path.Combine(root, "Playbook.vsdx"));

                    // { 2 } selects only the Blast page, leaving page 1 out, so the written file
                    // has a single page with a single shape.
                    var files = ExportVisio(controller, Path.Combine(root, "Plays"), new[] { 2 });

                    var exported = app.Documents.Open(files.Single());
                    var page = exported.Pages.Cast<Microsoft.Office.Interop.Visio.Page>().Single();
                    Assert.Equal("Blast", page.Shapes.Cast<Microsoft.Office.Interop.Visio.Shape>().Single().Text);
                });
            }
            finally
            {
                DeleteSettingsFile();
                Directory.Delete(root, true);
            }
        }

        // A column set installed from its file on a first start (no settings file yet) is kept in
        // the scout settings.
        [Fact]
        public void ColumnSetInstalledOnAFirstStartIsKept()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pd-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                OnSta(() =>
                {
                    // Start runs Register, which deletes the settings file before Load, giving the
                    // first-start state with no settings file.
                    Start(new Application());
                    var file = Path.Combine(root, "Scout.jalritec.cs");
                    new JALRITECColumnSet { Name = "Scout" }.ExportToFile(file);

                    // AddSettings reads the column set from the file path just written and adds it
                    // to the loaded scout settings.
                    MileNor.PlayEditor.Settings.Default.AddSettings("ScoutColumnSets", file, null);

                    // Exactly one column set must be present, named as it was exported.
                    Assert.Equal("Scout", MileNor.PlayEditor.Settings.Default.ScoutSettings.ColumnSets.Single().Name);
                });
            }
            finally
            {
                DeleteSettingsFile();
                Directory.Delete(root, true);
            }
        }

        // A16: play data read with a column set is kept on the open presentation, the play data
        // pane shows it, and its export writes each row into the drawing of its slide.
        [Fact]
        public void PlayDataShownInThePaneIsExportedIntoTheDrawings()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pd-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                OnSta(() =>
                {
                    var app = new Application();
                    var playbook = app.Presentations.Add();
                    foreach (var play in new[] { "Trips", "Blast" })
                        playbook.Slides.Add(playbook.Slides.Count + 1, PpSlideLayout.ppLayoutBlank)
                            .Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 40).TextFrame.TextRange.Text = play;
                    // Start registers the services and the play editor controller; the play data
                    // controller is created and registered separately after it.
                    Start(app);
                    IPlayDataController controller = new PowerPointPlayDataController(app);
                    ServiceRegistry.Add(controller);
                    var columnSet = new JALRITECColumnSet { Name = "Scout" };
                    columnSet.Columns.Add(new JALRITECColumnSet.JALRITECColumn { Name = "Play" });
                    columnSet.Columns.Add(new JALRITECColumnSet.JALRITECColumn { Name = "Front" });
                    // Replaces the scout settings with one holding only this Play and Front column
                    // set, the one ReadFileToDataTable uses below.
                    MileNor.PlayEditor.Settings.Default.ScoutSettings = new ScoutSettings { ColumnSets = { columnSet } };
                    var csv = Path.Combine(root, "Script.csv");
                    // The header matches the column names, and each row pairs a slide's text with
                    // a front: Trips with Over, Blast with Under.
                    File.WriteAllText(csv, "Play,Front\nTrips,Over\nBlast,Under\n");
                    // What the pane's Open keeps on the presentation once its file dialog has chosen the file.
                    controller.SetPlayData(JALRITECColumnSet.ReadFileToDataTable(csv, columnSet).ToJson());

                    var library = Path.Combine(root, "Plays");
                    // Idle fires while the export dialogs run their own message loops, which is
                    // how the test reaches them: it ticks chkExportLibrary, sets the folder,
                    // clicks btnExport, then closes the completion form.
                    void OnIdle(object sender, EventArgs e)
                    {
                        foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<ScoutExportForm>().Where(f => f.Visible).ToList())
                        {
                            ((CheckEdit)form.Controls.Find("chkExportLibrary", true).Single()).Checked = true;
                            form.Controls.Find("txtExportLibrary", true).Single().Text = library;
                            ((SimpleButton)form.Controls.Find("btnExport", true).Single()).PerformClick();
                        }
                        foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<ScoutExportCompleteForm>().Where(f => f.Visible).ToList())
                            form.Close();
                    }
                    // The page is hosted in a shown form so its controls are created; its grid
                    // must then hold two entries, one per CSV data row.
                    using (var host = new Form())
                    {
                        var page = new PlayDataPage { Dock = DockStyle.Fill };
                        host.Controls.Add(page);
                        host.Show();
                        var grid = (MileNor.PlayEditor.Controls.PlayDataGridControl)page.Controls.Find("playDataGridControl", true).Single();
                        Assert.Equal(2, grid.DataAsListJson.Count);

                        // Attached only around the click, the one span in which the export dialogs
                        // can appear.
                        System.Windows.Forms.Application.Idle += OnIdle;
                        try { ((SimpleButton)page.Controls.Find("btnExport", true).Single()).PerformClick(); }
                        finally { System.Windows.Forms.Application.Idle -= OnIdle; }
                    }

                    // One pptx per data row, two in all, each matched to its row through its
                    // slide's text.
                    var files = Directory.GetFiles(library, "*.pptx");
                    Assert.Equal(2, files.Length);
                    foreach (var file in files)
                        using (var drawing = new Aspose.Slides.Presentation(file))
                        {
                            var play = drawing.Slides[0].Shapes.OfType<Aspose.Slides.IAutoShape>().Single().TextFrame.Text;
                            // The slide's PlayData tag is turned back into JSON and must hold the
                            // matching row, e.g. the Trips slide with "Front":"Over".
                            var row = MileNor.Core.Helpers.JsonTagHelper.TagToJson(drawing.Slides[0].CustomData.Tags["PlayData"]);
                            Assert.Contains($"\"Play\":\"{play}\",\"Front\":\"{(play == "Trips" ? "Over" : "Under")}\"", row);
                        }
                });
            }
            finally
            {
                DeleteSettingsFile();
                Directory.Delete(root, true);
            }
        }
    }
}
