/*
 * Runs add-in jobs end to end against the PowerPoint and Visio objects that Host.Start or
 * OlderJobs provide. StartPlaybook starts the Playbook add-in with a saved two-slot template as
 * its only library. RedPlay saves a red-boxed play that the add-in can place, and RedPixels counts
 * exact-red pixels to show that a play reached an image or a saved picture. Each test works in its
 * own GUID-named temp folder and disposes its host window and deletes the folder in finally.
 * Settings and credentials that a test changes are kept first and put back in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.Office.Core;
using MileNor.Core;
using MileNor.Core.Enums;
using MileNor.Core.Extensions;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using MileNor.Tests.Older;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Interfaces;
using OfficeHost;
using Xunit;
using Ppt = Microsoft.Office.Interop.PowerPoint;
using Vis = Microsoft.Office.Interop.Visio;

namespace MileNor.Tests.Office
{
    /// <summary>
    /// What the add-ins' jobs need of the PowerPoint and Visio stand-ins: pictures that keep their
    /// image, linked media, ovals' geometry, new pages, pictures' sizes; each run through a job of
    /// the add-in that the host example starts.
    /// </summary>
    public class OfficeJobsStandInTests
    {
        /// <summary>
        /// Red is compared by exact ToArgb value, so blended edge pixels don't count; thresholds
        /// such as "&gt; 100" therefore need solid red areas.
        /// </summary>
        private static readonly Color Red = Color.FromArgb(255, 0, 0);

        /// <summary>The Playbook add-in started in the host, with a library of one template ("Two Up": two drawing slots).</summary>
        private static Host StartPlaybook(string officeType, string folder)
        {
            // "vis" gives a Visio host and any other value a PowerPoint host; the add-in is
            // started before the template is built, and the ServiceRegistry lookups below run only
            // after that.
            var host = Host.Start(officeType == "vis" ? new VisioApp() : new PowerPointApp(), typeof(MileNor.Playbook.Addin.AddinModule));
            if (officeType == "vis")
            {
                var drawing = new Vis.Application().Documents.Add("");
                for (var slot = 1; slot <= 2; slot++)
                {
                    // Slot rectangles are 3 by 3 units and shift 4 units per slot: slot 1 spans x
                    // 1–4 and slot 2 spans x 5–8, both at y 1–4.
                    var shape = drawing.Pages[1].DrawRectangle(1 + 4 * (slot - 1), 1, 4 + 4 * (slot - 1), 4);
                    // Each "name=value" string is split at '=' into a user property, marking the
                    // rectangle with type Drawing, the slot number as value, and a Container
                    // structure type.
                    foreach (var cell in new[] { "MileNorType=Drawing", "MileNorValue=" + slot, "msvStructureType=Container" })
                        shape.SetUserProperty(cell.Split('=')[0], cell.Split('=')[1]);
                    // A small box under each slot (for slot 1, x 1–2 and y 4.5–5) is tagged Count
                    // with the same MileNorValue as its slot.
                    var count = drawing.Pages[1].DrawRectangle(1 + 4 * (slot - 1), 4.5, 2 + 4 * (slot - 1), 5);
                    count.SetUserProperty("MileNorType", "Count");
                    count.SetUserProperty("MileNorValue", slot.ToString());
                }
                // The template is saved as "Two Up" into the folder that becomes the library
                // below, then closed so that it is read from disk.
                drawing.SaveAs(Path.Combine(folder, "Two Up.vsdx"));
                drawing.Close();
            }
            else
            {
                var template = new Ppt.Application().Presentations.Add();
                var shapes = template.Slides.Add(1, Ppt.PpSlideLayout.ppLayoutBlank).Shapes;
                for (var slot = 1; slot <= 2; slot++)
                {
                    // PowerPoint slots are 320 by 240 points at x 20 and x 360, y 100; here the
                    // properties are tags with a "User." prefix rather than Visio user cells.
                    var shape = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 20 + 340 * (slot - 1), 100, 320, 240);
                    shape.Tags.Add("User.MileNorType", "Drawing");
                    shape.Tags.Add("User.MileNorValue", slot.ToString());
                }
                template.SaveAs(Path.Combine(folder, "Two Up.pptx"));
                template.Close();
            }
            // The cast gives access to Libraries and AddLibrary; replacing the container first
            // leaves the temp folder as the only library.
            var settings = (IAddInSettings)ServiceRegistry.Get<IPlaybookSettings>();
            settings.Libraries = new LibraryContainer();
            settings.AddLibrary("Templates", new JALRITECLibrary(folder));
            var ui = ServiceRegistry.Get<IPlaybookUIController>();
            // At this point the folder holds only the template file, so index 0 selects "Two Up".
            ui.LoadLibraries();
            ui.SelectedTemplateChanged(0);
            return host;
        }

        /// <summary>A play of the host's own kind: a red box on its slide or page, saved in the folder.</summary>
        private static ILibraryItem RedPlay(string officeType, string folder)
        {
            // The file name "Trips Right" becomes the play's name, which
            // PlayListOfASavedPlaybookClosesTheFile expects in the play list.
            var file = Path.Combine(folder, "Trips Right." + (officeType == "vis" ? "vsdx" : "pptx"));
            if (officeType == "vis")
            {
                var play = new Vis.Application().Documents.Add("");
                // The Visio fill is set through its formula to RGB(255,0,0), the same colour as
                // Red.
                play.Pages[1].DrawRectangle(2, 2, 4, 3).get_CellsU("FillForegnd").FormulaU = "RGB(255,0,0)";
                play.SaveAs(file);
                play.Close();
            }
            else
            {
                var play = new Ppt.Application().Presentations.Add();
                // PowerPoint packs RGB with red in the low byte, so 255 is pure red and matches
                // Red.
                play.Slides.Add(1, Ppt.PpSlideLayout.ppLayoutBlank).Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 200, 200, 200, 100).Fill.ForeColor.RGB = 255;
                play.SaveAs(file);
                play.Close();
            }
            // LibraryFactory turns the saved file into the item that the controller adds.
            return LibraryFactory.CreateItem(file);
        }

        /// <summary>
        /// Walks every pixel by one index i, with x = i % Width and y = i / Width; in a 96×54
        /// image, i = 100 is pixel (4, 1). The Bitmap copy is disposed before returning.
        /// </summary>
        private static int RedPixels(Image image)
        {
            using (var bitmap = new Bitmap(image))
                return Enumerable.Range(0, bitmap.Width * bitmap.Height).Count(i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width).ToArgb() == Red.ToArgb());
        }

        // A3/A5 and A9 or B7: a play put into a slot of a template page is drawn in the slide or page
        // image and held, in its own format, in the saved file and the export, once the add-in has
        // deleted its picture.
        [Theory]
        [InlineData("ppt", "A9")]
        [InlineData("vis", "A9")]
        [InlineData("ppt", "B7")]
        [InlineData("vis", "B7")]
        public void FilledPlayIsInTheSavedAndExportedFilesAndThePageImage(string officeType, string job)
        {
            // The GUID-named folder holds the template, the play, the saved book, the page image
            // and the export, and is deleted in finally.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-i33-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = StartPlaybook(officeType, folder);
            try
            {
                var controller = ServiceRegistry.Get<IPlaybookController>();
                // AddTemplate places the selected "Two Up" page, and AddItem must then report that
                // the red play went into a slot.
                controller.AddTemplate();
                Assert.True(controller.AddItem(RedPlay(officeType, folder)));

                var image = Path.Combine(folder, "page.png");
                var saved = Path.Combine(folder, "Book." + (officeType == "vis" ? "vsdx" : "pptx"));
                // The pattern match picks PowerPoint; otherwise the host is Visio and is cast to
                // it.
                if (host.App.Application is Ppt.Application app)
                {
                    // The page image is taken right after the add, before any export, and is
                    // checked for red further down.
                    app.ActiveWindow.View.Slide.Export(image, "PNG");
                    app.ActivePresentation.SaveAs(saved);
                }
                else
                {
                    var visio = (Vis.Application)host.App.Application;
                    visio.ActivePage.Export(image);
                    visio.ActiveDocument.SaveAs(saved);
                }

                // A9: the export writes the slides or pages, with the play, into a presentation; B7 (the
                // older add-in's video export) the saved playbook's pages, each as a presentation of its picture.
                var export = Directory.CreateDirectory(Path.Combine(folder, "export")).FullName;
                // This flag limits the export form to one fill-and-click; later Idle events leave
                // the form alone.
                var exporting = true;
                // Runs on each Idle while ExportFile shows its dialogs. Any other visible modal
                // form is answered No, while the export form gets the export folder and the file
                // name "Plays" and then has its Export button clicked.
                void Answer(object sender, EventArgs e)
                {
                    foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Visible && f.Modal).ToList())
                        if (form.Name != "ExportForm") form.DialogResult = System.Windows.Forms.DialogResult.No;
                        else if (exporting)
                        {
                            exporting = false;
                            ((DevExpress.XtraEditors.ButtonEdit)form.Controls.Find("editExportFolder", true).Single()).EditValue = export;
                            form.Controls.Find("txtFileName", true).Single().Text = "Plays";
                            ((DevExpress.XtraEditors.SimpleButton)form.Controls.Find("btnExport", true).Single()).PerformClick();
                        }
                }
                // B7 takes the older add-in's path, which disposes this host's window first; A9
                // goes through ExportFile with Answer hooked.
                if (job == "B7") ExportVideo(host, saved, export);
                else
                {
                    // Answer is unhooked in finally, so it can't act on forms shown by later code.
                    System.Windows.Forms.Application.Idle += Answer;
                    try { ServiceRegistry.Get<IPlaybookUIController>().ExportFile(); }
                    finally { System.Windows.Forms.Application.Idle -= Answer; }
                }

                // More than 100 red pixels in the page image show that the play was drawn on it.
                using (var page = Image.FromFile(image)) Assert.True(RedPixels(page) > 100);
                // A3's plain template slide is white, in the slide image and in the saved file.
                if (officeType == "ppt")
                    using (var page = new Bitmap(image))
                    using (var package = ZipFile.OpenRead(saved))
                    using (var slide = new StreamReader(package.GetEntry("ppt/slides/slide1.xml").Open()))
                    {
                        // Pixel (0, 0) lies outside the template slots and the play's box, so it
                        // must stay white.
                        Assert.Equal(Color.White.ToArgb(), page.GetPixel(0, 0).ToArgb());
                        // Takes the slide XML's background element and fails on any srgbClr value
                        // other than FFFFFF inside it; an empty match, where there is no
                        // background element, passes.
                        Assert.DoesNotMatch("srgbClr val=\"(?!FFFFFF)", System.Text.RegularExpressions.Regex.Match(slide.ReadToEnd(), "<p:bg>.*</p:bg>").Value);
                    }
                // Both the saved book and the export folder's .pptx are checked; Single fails if
                // the export wrote none or more than one.
                foreach (var file in new[] { saved, Directory.GetFiles(export, "*.pptx").Single() })
                using (var package = ZipFile.OpenRead(file))
                {
                    // Pictures sit under a media folder in the package, and at least one must be
                    // there.
                    var media = package.Entries.Where(e => e.FullName.Contains("/media/")).ToList();
                    Assert.NotEmpty(media);
                    foreach (var entry in media)
                        using (var stream = entry.Open())
                        using (var picture = Image.FromStream(stream))
                        {
                            Assert.True(RedPixels(picture) > 100);
                            var extension = Path.GetExtension(entry.Name);
                            // The entry's extension must agree with the decoded format: ".tif…"
                            // means TIFF, ".jpg" means JPEG and anything else means PNG.
                            Assert.Equal((extension.StartsWith(".tif") ? ImageFormat.Tiff : extension == ".jpg" ? ImageFormat.Jpeg : ImageFormat.Png).Guid, picture.RawFormat.Guid);
                        }
                }
            }
            finally
            {
                // For B7, ExportVideo has already disposed this window.
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // A17 Hudl or Catapult upload of a transformed playbook: its play list is read from the
        // saved file, which the add-in opens hidden and closes again.
        [Fact]
        public void PlayListOfASavedPlaybookClosesTheFile()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-i44-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = StartPlaybook("ppt", folder);
            try
            {
                var controller = ServiceRegistry.Get<IPlaybookController>();
                controller.AddTemplate();
                Assert.True(controller.AddItem(RedPlay("ppt", folder)));
                var app = (Ppt.Application)host.App.Application;
                var saved = Path.Combine(folder, "Book.pptx");
                // SaveCopyAs writes the file while the active presentation stays open, so
                // Presentations.Count taken next is the baseline.
                app.ActivePresentation.SaveCopyAs(saved);
                var open = app.Presentations.Count;

                // The saved copy is read by path, and a fresh temp subfolder is passed as the last
                // argument.
                var playList = controller.PlaybookToPlayList(saved, "Book", null, Directory.CreateDirectory(Path.Combine(folder, "temp")).FullName);

                // There must be exactly one play, named after RedPlay's file.
                Assert.Equal("Trips Right", playList.Single().Name);
                // An unchanged count shows that whatever the add-in opened to read the file was
                // closed again.
                Assert.Equal(open, app.Presentations.Count);
            }
            finally
            {
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The copies of a saved file's pictures that the stand-in kept (named in the stand-in's part of a pptx) are gone, as on another machine.</summary>
        private static void ForgetKeptPictures(string saved)
        {
            // Reads each customXml entry and deletes every file named in a picture="…" attribute;
            // the value is HTML-decoded because it is escaped inside the XML.
            using (var package = ZipFile.OpenRead(saved))
                foreach (var entry in package.Entries.Where(e => e.FullName.StartsWith("customXml/")))
                    using (var reader = new StreamReader(entry.Open()))
                        foreach (System.Text.RegularExpressions.Match picture in System.Text.RegularExpressions.Regex.Matches(reader.ReadToEnd(), "picture=\"([^\"]+)\""))
                            File.Delete(System.Net.WebUtility.HtmlDecode(picture.Groups[1].Value));
        }

        /// <summary>B7 of the saved playbook, opened by the older add-in in a host of its own, without the stand-in's copies of its pictures.</summary>
        private static void ExportVideo(Host playbook, string saved, string export)
        {
            // The Playbook host is disposed before the older add-in starts its own host.
            playbook.Window.Dispose();
            ForgetKeptPictures(saved);
            var settings = MileNor.Settings.Default;
            // The four video export settings are kept as a tuple and restored in finally, since
            // Settings.Default outlives the test.
            var kept = (settings.VideoExportFolder, settings.VideoExportFormat, settings.VideoExportOneFile, settings.VideoExportSlideSize);
            using (var older = new OlderJobs(saved.EndsWith(".vsdx") ? new VisioApp() : new PowerPointApp()))
                try
                {
                    (settings.VideoExportFolder, settings.VideoExportFormat, settings.VideoExportOneFile, settings.VideoExportSlideSize) = (export, VideoExportFormat.PptX, false, VideoExportSlideSize.Widescreen);
                    if (older.Host.App.Application is Vis.Application visio) visio.Documents.Open(saved);
                    else ((Ppt.Application)older.Host.App.Application).Presentations.Open(saved).Slides[1].Shapes[1].Select(); // a click in it
                    // Clicks the video export ribbon button; AssertShown then requires an
                    // "Exported" message.
                    older.Click("adxRibbonButtonVideoExport");
                    older.AssertShown("Exported");
                }
                finally { (settings.VideoExportFolder, settings.VideoExportFormat, settings.VideoExportOneFile, settings.VideoExportSlideSize) = kept; }
        }

        // A3 in PowerPoint with the play editor open and Add to New Page set: a play drawn on a
        // picture background goes onto a slide of its own with its background, once the add-in has
        // deleted the picture that it applied.
        [Fact]
        public void PlayAddedAsASlideKeepsItsBackgroundPicture()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-i33-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = StartPlaybook("ppt", folder);
            var settings = ServiceRegistry.Get<IPlaybookSettings>();
            try
            {
                var field = Path.Combine(folder, "field.png");
                // A 96×54 bitmap cleared to Red becomes the play's slide background, so red pixels
                // show that the background came along.
                using (var bitmap = new Bitmap(96, 54))
                {
                    using (var g = Graphics.FromImage(bitmap)) g.Clear(Red);
                    bitmap.Save(field, ImageFormat.Png);
                }
                var file = Path.Combine(folder, "Field Goal.pptx");
                var play = new Ppt.Application().Presentations.Add();
                var slide = play.Slides.Add(1, Ppt.PpSlideLayout.ppLayoutBlank);
                // FollowMasterBackground is switched off so that the slide's own background fill
                // applies.
                slide.FollowMasterBackground = MsoTriState.msoFalse;
                slide.Background.Fill.UserPicture(field);
                slide.Shapes.AddLine(100, 300, 100, 100);
                play.SaveAs(file);
                play.Close();
                // Opens the play editor pane and turns on AddToNewPage, the conditions under test;
                // AddToNewPage is reset in finally.
                ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>().TogglePlayEditorPane();
                settings.AddToNewPage = true;

                Assert.True(ServiceRegistry.Get<IPlaybookController>().AddItem(LibraryFactory.CreateItem(file)));

                var app = (Ppt.Application)host.App.Application;
                var saved = Path.Combine(folder, "Book.pptx");
                app.ActivePresentation.SaveAs(saved);
                var image = Path.Combine(folder, "slide.png");
                app.ActiveWindow.View.Slide.Export(image, "PNG");
                // The higher threshold of 1000 asks for a large area of red background, not just a
                // box.
                using (var page = Image.FromFile(image)) Assert.True(RedPixels(page) > 1000);
                // The saved playbook opened again without the stand-in's copies of its pictures.
                ForgetKeptPictures(saved);
                // Reopened after its kept pictures are deleted, the first slide must still render
                // the red background from the file's own content.
                app.Presentations.Open(saved).Slides[1].Export(image, "PNG");
                using (var page = Image.FromFile(image)) Assert.True(RedPixels(page) > 1000);
            }
            finally
            {
                settings.AddToNewPage = false;
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // A8 in Visio: after the numbering of the first page is reset, a play that goes on a new
        // page numbers on from the plays before it.
        [Fact]
        public void PlayOnAPageAddedAfterAResetPageNumbersOn()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-i33-" + Guid.NewGuid().ToString("N"))).FullName;
            var host = StartPlaybook("vis", folder);
            try
            {
                var controller = ServiceRegistry.Get<IPlaybookController>();
                var visio = (Vis.Application)host.App.Application;
                // The first two plays fill the two slots of the first page; after
                // ResetNumbering(true), the third play goes onto a new page.
                controller.AddTemplate();
                var play = RedPlay("vis", folder);
                controller.AddItem(play);
                controller.AddItem(play);
                ServiceRegistry.Get<IPlaybookUIController>().ResetNumbering(true);
                controller.AddItem(play);
                // For each slot of a page, Counts reads the text of the shape named by that slot's
                // Counter.
                string[] Counts(Vis.Page page) => MileNor.Playbook.Core.Template.VisioTemplate.Initialize(visio, visio.GetActiveDocumentId(), page, false).Slots.Values
                    .Select(slot => page.Shapes.Cast<Vis.Shape>().Single(x => x.Name == slot.Counter).Text).ToArray();
                // Pages in order: the first page's slots read 1 and 2, and the second page's read
                // 3 and empty for its unfilled slot, so numbering goes on past the reset.
                Assert.Equal(new[] { "1", "2", "3", "" }, visio.ActiveDocument.Pages.Cast<Vis.Page>().SelectMany(Counts));
            }
            finally
            {
                host.Window.Dispose();
                Directory.Delete(folder, true);
            }
        }

        // B14/B16 Prepare for Offline in PowerPoint: the partner's video of a play, put in a slot of
        // the playbook, is clipped on the video host and linked, beside the playbook's copy, in the
        // package written to the offline folder.
        [Theory]
        [InlineData("Hudl", "adxRibbonButtonHudlOffline")]
        [InlineData("QwikCut", "adxRibbonButtonQwikCutOffline")]
        public void OfflineWritesThePlaybookWithItsLinkedVideo(string partner, string button)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-i33-" + Guid.NewGuid().ToString("N"))).FullName;
            var settings = MileNor.Settings.Default;
            // Both partner settings are kept as a tuple and restored in finally.
            var saved = (settings.HudlSettings, settings.QwikCutSettings);
            // The credential's target name depends on the partner, and it is removed in finally.
            var credential = "JALRITEC." + partner;
            using (var server = new MileNor.Servers.HostServer())
            using (var older = new OlderJobs(new PowerPointApp(), partner, "Video"))
            try
            {
                // Local servers for the partner and for the video host answer the add-in's calls.
                server.Start(partner);
                server.Start("Video");
                AdysTech.CredentialManager.CredentialManager.SaveCredentials(credential, new System.Net.NetworkCredential("coach@example.org", "secret"));
                settings.HudlSettings = new MileNor.Core.Hudl.HudlSettings { OfflineFolder = folder };
                settings.QwikCutSettings = new MileNor.Core.QwikCut.QwikCutSettings { OfflineFolder = folder };
                var app = (Ppt.Application)older.Host.App.Application;
                var template = app.ActivePresentation.Slides[1];
                // Adds a container to the template slide, selects the new last shape, reports the
                // selection to the controller, and marks the shape with Apply as drawing slot "1".
                older.Module.TemplateController.AddContainer();
                template.Shapes[template.Shapes.Count].Select();
                older.Module.TemplateController.SelectionChanged(app.ActiveWindow.Selection);
                older.Module.TemplateController.Apply("1", "Drawing", "");
                // The template is copied out as Scout.pptx, its folder becomes the template
                // folder, and gallery item 0 is added to the playbook.
                app.ActivePresentation.SaveCopyAs(Path.Combine(folder, "Scout.pptx"));
                older.Module.TemplateController.TemplateFolder = folder;
                older.Control<AddinExpress.MSO.ADXRibbonGallery>("adxRibbonGalleryTemplate").Select(0);
                older.Click("adxRibbonButtonAddTemplate");
                var still = Path.Combine(folder, "still.png");
                using (var bitmap = new Bitmap(64, 36)) bitmap.Save(still, ImageFormat.Png);
                var clip = Path.Combine(folder, "sideline.mp4");
                // Writes a few bytes to an .mp4 file so that the view angle can point at a local
                // file URL.
                File.WriteAllBytes(clip, new byte[] { 0, 0, 0, 24, 102, 116, 121, 112 });
                // The video goes into the next empty slot, with the still as its image and the
                // clip as its one view angle; VideoType follows the partner.
                older.Module.PlaybookController.AddVideoToNextEmptySlot(new VideoInfo
                {
                    Id = "p1", Name = "Trips Right", VideoType = partner == "Hudl" ? VideoTypes.Hudl : VideoTypes.QuickCut, ImageFileName = still,
                    ViewAngles = { new ViewAngle { Name = "Sideline", Url = new Uri(clip).AbsoluteUri } }
                });
                app.ActivePresentation.SaveAs(Path.Combine(folder, "Week 1.pptx"));
                // Clicks OK on any form that has such a button; Click returns true so that the
                // click can sit inside this boolean expression.
                older.Answer = form => OlderJobs.All(form).OfType<System.Windows.Forms.Button>().FirstOrDefault(b => b.Text == "OK") is System.Windows.Forms.Button ok && Click(ok);

                older.Click(button);

                // Success is the message naming the zip, and the unzipped folder must hold the
                // clip under the play's name.
                older.AssertShown("Copy Week 1.zip to the presenting machine");
                ZipFile.ExtractToDirectory(Path.Combine(folder, "Week 1.zip"), Path.Combine(folder, "unzipped"));
                Assert.True(File.Exists(Path.Combine(folder, "unzipped", "Trips Right.mp4")));
                var offline = new Ppt.Application().Presentations.Open(Path.Combine(folder, "unzipped", "Week 1 (Offline).pptx"));
                // Shapes inside groups are flattened, so the one media shape is found wherever it
                // sits on slide 2.
                var video = offline.Slides[2].Shapes.Cast<Ppt.Shape>().SelectMany(x => x.Type == MsoShapeType.msoGroup ? x.GroupItems.Cast<Ppt.Shape>() : new[] { x })
                    .Single(x => x.Type == MsoShapeType.msoMedia);
                // The link is the bare file name, not a full path, so it points at the clip beside
                // the offline copy.
                Assert.Equal("Trips Right.mp4", video.LinkFormat.SourceFullName);
            }
            finally
            {
                AdysTech.CredentialManager.CredentialManager.RemoveCredentials(credential);
                (settings.HudlSettings, settings.QwikCutSettings) = saved;
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Returns true so that a click can be used inside a boolean expression, as in the Answer
        /// lambda above.
        /// </summary>
        private static bool Click(System.Windows.Forms.Button button) { button.PerformClick(); return true; }

        // B9/B10/B13 Show Ends on a player drawn as an oval and its route: Visio marks the route's
        // ends (the oval is no line); PowerPoint lays its line-ends picture over the slide, at the
        // slide's size.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void ShowEndsMarksTheRouteOfAnOvalPlayer(string hostName)
        {
            // The older add-in runs in a host of the kind named by hostName.
            using (var older = new OlderJobs(hostName == "visio" ? new VisioApp() : new PowerPointApp()))
            {
                if (older.Host.App.Application is Vis.Application visio)
                {
                    // A Visio oval half a unit wide, with a line that runs from its top at (1.25,
                    // 1.5) up to y 4.
                    visio.ActivePage.DrawOval(1, 1, 1.5, 1.5);
                    visio.ActivePage.DrawLine(1.25, 1.5, 1.25, 4);
                }
                else
                {
                    var shapes = ((Ppt.Application)older.Host.App.Application).ActivePresentation.Slides[1].Shapes;
                    // In PowerPoint, a 20-point oval at (100, 300), with a line from its top
                    // centre at x 110 up to y 100.
                    shapes.AddShape(MsoAutoShapeType.msoShapeOval, 100, 300, 20, 20);
                    shapes.AddLine(110, 300, 110, 100);
                }

                older.Click("adxRibbonTabGoArmyEdgeShowEnds");

                // Line ends must be switched on after the click.
                Assert.True(older.Module.PlayController.IsLineEndsVisible);
                if (older.Host.App.Application is Vis.Application drawing)
                    Assert.Equal(4, drawing.ActivePage.Shapes.Count);
                else
                {
                    var presentation = ((Ppt.Application)older.Host.App.Application).ActivePresentation;
                    // The line-ends picture is the shape named LineEndRange, and its size must
                    // match the slide's to the whole point.
                    var picture = presentation.Slides[1].Shapes["LineEndRange"];
                    Assert.Equal(presentation.PageSetup.SlideWidth, picture.Width, 0);
                    Assert.Equal(presentation.PageSetup.SlideHeight, picture.Height, 0);
                }
                // No messages may have been shown during the job.
                Assert.Empty(older.Shown);
            }
        }
    }
}
