using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Interfaces;
using MileNor.Core.Models;
using TemplateItem = MileNor.Playbook.Core.Models.TemplateItem;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Interfaces;
using OfficeHost;
using Xunit;
using PP = Microsoft.Office.Interop.PowerPoint;
using LANTATRA = MileNor.Integrations.Core.Models.LANTATRA;

namespace MileNor.Tests.Playbook
{
    /// <summary>
    /// Jobs A2-A8 of the Playbook add-in (and A17's Prepare for Offline of a partner play): the
    /// host example starts the add-in's module; the ribbon's Playbook tab stays hidden while the
    /// licence server refuses, so its jobs are run from behind that check through the controllers
    /// that the handlers call.
    /// </summary>
    public class DrawingJobTests
    {
        private static void OnSta(Action body)
        {
            Exception failure = null;
            var thread = new Thread(() => { try { body(); } catch (Exception ex) { failure = ex; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null) throw new Exception("failed on the STA thread", failure);
        }

        // The text of each message box that the add-in shows while the action runs (each is closed).
        private static List<string> Messages(Action action)
        {
            var shown = new List<string>();
            void OnIdle(object sender, EventArgs e)
            {
                foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<MileNor.Core.Forms.MessageViewForm>().Where(f => f.Visible).ToList())
                {
                    shown.Add(form.Text + ": " + form.Controls.Find("txtMessage", true).Single().Text);
                    form.Close();
                }
            }
            System.Windows.Forms.Application.Idle += OnIdle;
            try { action(); }
            finally { System.Windows.Forms.Application.Idle -= OnIdle; }
            return shown;
        }

        // Runs the action, answering its file dialog (Mono's dialog form, found by its title) with the path.
        private static void SaveAs(string title, string path, Action action)
        {
            void OnIdle(object sender, EventArgs e)
            {
                var form = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Visible && f.Text == title);
                if (form == null) return;
                System.Windows.Forms.Application.Idle -= OnIdle;
                Descendants(form).OfType<System.Windows.Forms.ComboBox>().First(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown).Text = path;
                Descendants(form).OfType<System.Windows.Forms.Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
            }
            System.Windows.Forms.Application.Idle += OnIdle;
            try { action(); }
            finally { System.Windows.Forms.Application.Idle -= OnIdle; }
        }

        private static IEnumerable<System.Windows.Forms.Control> Descendants(System.Windows.Forms.Control control) =>
            control.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>
        /// The add-in started by the host example, with a template library of two templates made
        /// with the add-in's template editor ("One Up": one slot, "Two Up": two slots) and a folder
        /// of plays, as the playbook pane loads them.
        /// </summary>
        private abstract class Book : IDisposable
        {
            protected readonly string Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-pb-" + Guid.NewGuid().ToString("N"))).FullName;
            private readonly string _extension;

            /// <summary>A playbook in Visio ("vis") or PowerPoint (any other type).</summary>
            public static Book Of(string officeType) => officeType == "vis" ? new VisioBook() : new PowerPointBook();

            protected Book(HostApp app, string extension)
            {
                _extension = extension;
                Host = Host.Start(app, typeof(MileNor.Playbook.Addin.AddinModule));
                var templates = Directory.CreateDirectory(Path.Combine(Root, "Templates")).FullName;
                Directory.CreateDirectory(Path.Combine(Root, "Plays"));
                MakeTemplate(Path.Combine(templates, "One Up" + extension), 2);
                MakeTemplate(Path.Combine(templates, "Two Up" + extension), 2, 3);
                var settings = (IAddInSettings)ServiceRegistry.Get<IPlaybookSettings>();
                settings.Libraries = new LibraryContainer();
                settings.AddLibrary("Templates", new JALRITECLibrary(templates));
                UI.LoadLibraries();
            }

            public Host Host { get; }
            public IPlaybookUIController UI => ServiceRegistry.Get<IPlaybookUIController>();
            public IPlaybookController Controller => ServiceRegistry.Get<IPlaybookController>();

            /// <summary>The module's ribbon control in the field of that name.</summary>
            public T Control<T>(string field) => (T)Host.Module.GetType().GetField(field,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Host.Module);

            /// <summary>Picks the template in the Select Template gallery as its handler does.</summary>
            public void PickTemplate(string caption)
            {
                var gallery = Control<AddinExpress.MSO.ADXRibbonGallery>("adxRibbonGallerySelectTemplate");
                UI.SelectedTemplateChanged(gallery.Items.ToList().FindIndex(i => i.Caption == caption + _extension));
            }

            /// <summary>Adds the play to the next empty slot, as the playbook pane's insert does.</summary>
            public void Add(ILibraryItem play)
            {
                var added = false;
                Assert.Empty(Messages(() => added = Controller.AddItem(play)));
                Assert.True(added);
            }

            /// <summary>A play picture of the given size in the plays folder.</summary>
            public ILibraryItem Play(string name, int width = 40, int height = 20)
            {
                var file = Path.Combine(Root, "Plays", name + ".png");
                using (var bitmap = new Bitmap(width, height)) bitmap.Save(file, ImageFormat.Png);
                return LibraryFactory.CreateItem(file);
            }

            /// <summary>The first slot of the active slide or page, read anew, and a way back to its play selected.</summary>
            public abstract (Func<ITemplateSlot> Slot, Action Select) Drawing();

            /// <summary>The text of the named shape and the count of play pictures on the active slide or page.</summary>
            public abstract (string Text, int Pictures) Read(string shape);

            /// <summary>Leaves no shape selected on the active slide or page.</summary>
            public abstract void Deselect();

            /// <summary>A template of the slot groups in a new document, saved as the file.</summary>
            protected abstract void MakeTemplate(string file, params int[] groups);

            /// <summary>Each group's slot (its count, title and drawing), made on the active slide or page with the template editor.</summary>
            protected static void AddSlots(ITemplateEditorController editor, int[] groups)
            {
                foreach (var group in groups)
                    editor.AddTemplateItems(group, new List<TemplateItem>
                    {
                        new TemplateItem { ItemType = "Count", Size = new Size(40, 20) },
                        new TemplateItem { ItemType = "Title", Size = new Size(200, 20) },
                        new TemplateItem { ItemType = "Drawing", Size = new Size(300, 200) }
                    });
            }

            // The add-in's Office calls would invoke onto the host's window from later threads.
            public void Dispose()
            {
                Host.Window.Dispose();
                Directory.Delete(Root, true);
            }
        }

        /// <summary>The book on PowerPoint.</summary>
        private sealed class PowerPointBook : Book
        {
            public PowerPointBook() : base(new PowerPointApp(), ".pptx") { }

            public PP.Application App => (PP.Application)Host.App.Application;

            public PP.Slide Slide => App.ActiveWindow.View.Slide as PP.Slide;

            /// <summary>The first slot of the slide's template.</summary>
            public ITemplateSlot Slot(PP.Slide slide) =>
                MileNor.Playbook.Core.Template.PowerPointTemplate.Initialize(App, App.GetActivePresentationId(), slide, false).Slots.Values.First();

            /// <summary>The n-th play picture on the slide.</summary>
            public PP.Shape Picture(PP.Slide slide, int n) =>
                slide.Shapes.Cast<PP.Shape>().Where(x => x.Type == Microsoft.Office.Core.MsoShapeType.msoPicture).ElementAt(n);

            /// <summary>Back in the playbook's window with the n-th play of the slide selected.</summary>
            public void Back(PP.Slide slide, int n)
            {
                ((PP.Presentation)slide.Parent).Windows[1].Activate();
                Picture(slide, n).Select();
            }

            /// <summary>A play drawn on a slide of its own presentation in the plays folder.</summary>
            public ILibraryItem PptPlay(string name)
            {
                var file = Path.Combine(Root, "Plays", name + ".pptx");
                var app = new PP.Application();
                var presentation = app.Presentations.Add();
                presentation.Slides.Add(1, PP.PpSlideLayout.ppLayoutBlank).Shapes
                    .AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 40).TextFrame.TextRange.Text = name;
                presentation.SaveAs(file);
                presentation.Close();
                return LibraryFactory.CreateItem(file);
            }

            public override (Func<ITemplateSlot> Slot, Action Select) Drawing()
            {
                var slide = Slide;
                return (() => Slot(slide), () => Back(slide, 0));
            }

            public override void Deselect() => Slide.Select();

            public override (string Text, int Pictures) Read(string shape) =>
                (Slide.Shapes.Cast<PP.Shape>().Single(x => x.Name == shape).TextFrame.TextRange.Text, Slide.Shapes.Cast<PP.Shape>().Count(x => x.Type == Microsoft.Office.Core.MsoShapeType.msoPicture));

            protected override void MakeTemplate(string file, params int[] groups)
            {
                var app = new PP.Application();
                var presentation = app.Presentations.Add();
                presentation.Slides.Add(1, PP.PpSlideLayout.ppLayoutBlank);
                AddSlots(new MileNor.Playbook.Core.Controllers.PowerPointTemplateEditorController(app), groups);
                presentation.SaveAs(file);
                presentation.Close();
            }
        }

        // A2 Panes: behind the licence check of the Play Editor button, the play editor pane opens
        // and closes (the button itself and the playbook pane: PlaybookAddinStartTests).
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void A2_PlayEditorPaneOpensAndClosesBehindTheLicenceCheck(string officeType)
        {
            OnSta(() =>
            {
                var host = Host.Start(officeType == "vis" ? new VisioApp() : new PowerPointApp(), typeof(MileNor.Playbook.Addin.AddinModule));
                try
                {
                    var playEditor = ServiceRegistry.Get<MileNor.PlayEditor.Interfaces.IPlayEditorUIController>();
                    playEditor.TogglePlayEditorPane();
                    Assert.True(playEditor.PlayEditorVisible);
                    playEditor.TogglePlayEditorPane();
                    Assert.False(playEditor.PlayEditorVisible);
                }
                finally
                {
                    // The play editor pane leaves hiding its loading wait to its views, which do not.
                    ServiceRegistry.WaitingService.Hide();
                    host.Window.Dispose();
                }
            });
        }

        // A3 Templates: the template picked in the gallery goes on a new slide (Add) and replaces
        // the layout of the active slide (Update); with no presentation open, Add says so.
        [Fact]
        public void A3_TemplateFromTheGalleryIsAddedAndUpdated()
        {
            OnSta(() =>
            {
                using (var book = new PowerPointBook())
                {
                    book.PickTemplate("One Up");
                    book.Controller.AddTemplate();
                    Assert.Equal(3, book.Slide.Shapes.Count);

                    book.PickTemplate("Two Up");
                    book.Controller.UpdateTemplate();
                    Assert.Equal(6, book.Slide.Shapes.Count);
                    Assert.Equal(1, book.App.ActivePresentation.Slides.Count);

                    book.App.ActivePresentation.Close();
                    Assert.Contains(Messages(() => book.Controller.AddTemplate()), m => m.Contains("Open a playbook document before adding a template"));
                }
            });
        }

        // A4 Drawings: Edit opens the selected slot's play; Save Copy puts a copy of the play in
        // the slot and opens it; Duplicate puts another copy in the next empty slot. With nothing
        // selected, Edit asks for a slot.
        [Fact]
        public void A4_DrawingIsEditedCopiedAndDuplicated()
        {
            OnSta(() =>
            {
                using (var book = new PowerPointBook())
                {
                    book.PickTemplate("Two Up");
                    book.Controller.AddTemplate();
                    var play = book.PptPlay("Trips Right");
                    book.Add(play);
                    var slide = book.Slide;

                    Assert.Contains(Messages(() => book.Controller.Edit()), m => m.Contains("Please select a slot shape to edit"));

                    book.Picture(slide, 0).Select();
                    book.Controller.Edit();
                    Assert.Equal(play.FilePath, book.App.ActivePresentation.FullName);

                    book.Back(slide, 0);
                    var copy = Path.Combine(Path.GetDirectoryName(play.FilePath), "Trips Right copy.pptx");
                    SaveAs("Enter new Filename", copy, () => book.Controller.SaveAs());
                    Assert.Equal(copy, book.App.ActivePresentation.FullName);
                    Assert.Equal("Trips Right", book.App.ActivePresentation.Slides[1].Shapes[1].TextFrame.TextRange.Text);
                    Assert.Equal(new[] { copy }, MileNor.Playbook.Core.Template.PowerPointTemplate.GetTemplateFilenames(slide));

                    book.Back(slide, 0);
                    var second = Path.Combine(Path.GetDirectoryName(play.FilePath), "Trips Right 2.pptx");
                    SaveAs("Enter new Filename", second, () => book.Controller.Duplicate());
                    Assert.Equal(second, book.App.ActivePresentation.FullName);
                    Assert.Equal(new[] { copy, second }, MileNor.Playbook.Core.Template.PowerPointTemplate.GetTemplateFilenames(slide).OrderBy(f => f != copy));
                }
            });
        }

        // A5 Refresh: a play edited on disk (twice as wide) is taken again into its slot, for the
        // selected drawing and for all drawings of the presentation; with none selected, Refresh
        // asks for one.
        [Fact]
        public void A5_RefreshTakesThePlayAgainFromItsFile()
        {
            OnSta(() =>
            {
                using (var book = new PowerPointBook())
                {
                    book.PickTemplate("One Up");
                    book.Controller.AddTemplate();
                    book.Add(book.Play("Trips Right"));
                    book.Add(book.Play("Blast"));
                    var slides = book.App.ActivePresentation.Slides;
                    Assert.Equal(150f, book.Picture(slides[2], 0).Height);

                    book.Play("Trips Right", 80, 20);
                    book.Play("Blast", 80, 20);
                    book.Back(slides[1], 0);
                    book.Controller.Refresh();
                    Assert.Equal(75f, book.Picture(slides[1], 0).Height);
                    Assert.Equal(150f, book.Picture(slides[2], 0).Height);

                    book.Controller.RefreshDocument();
                    Assert.Equal(75f, book.Picture(slides[2], 0).Height);

                    slides[2].Select();
                    Assert.Contains(Messages(() => book.Controller.Refresh()), m => m.Contains("Please select a slot shape to refresh"));
                }
            });
        }
        // A6 Flip: the selected drawing turns over top to bottom, then every drawing of the
        // presentation left to right; with no drawing selected, Flip asks for one.
        [Fact]
        public void A6_DrawingsAreFlipped()
        {
            OnSta(() =>
            {
                using (var book = new PowerPointBook())
                {
                    book.PickTemplate("One Up");
                    book.Controller.AddTemplate();
                    book.Add(book.Play("Trips Right"));
                    book.Add(book.Play("Blast"));
                    var slides = book.App.ActivePresentation.Slides;

                    book.Back(slides[1], 0);
                    book.Controller.FlipVertical();
                    book.Controller.FlipDocumentHorizontal();

                    Assert.Equal(new[] { (true, true), (true, false) }, new[] { 1, 2 }.Select(n => book.Slot(slides[n])).Select(x => (x.IsFlippedHash, x.IsFlippedLos)));
                    slides[2].Select();
                    Assert.Contains(Messages(() => book.Controller.FlipVertical()), m => m.Contains("Please select a slot shape to flip vertical"));
                }
            });
        }

        // A6 on a play added to a page turned over: a route glued to its player and its target
        // stays glued, at the same connection sites, once the play is flipped.
        [Fact]
        public void A6_FlippedPlayKeepsItsConnectorsGlued()
        {
            var slide = new PP.Application().Presentations.Add().Slides.Add(1, PP.PpSlideLayout.ppLayoutBlank);
            var player = slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeOval, 100, 100, 20, 20);
            var target = slide.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, 300, 100, 20, 20);
            var route = slide.Shapes.AddLine(120, 110, 300, 110);
            route.ConnectorFormat.BeginConnect(player, 3);
            route.ConnectorFormat.EndConnect(target, 1);

            slide.FlipPlay(new SizeF(960, 540), true, false);

            Assert.Equal((player, 3), (route.ConnectorFormat.BeginConnectedShape, route.ConnectorFormat.BeginConnectionSite));
            Assert.Equal((target, 1), (route.ConnectorFormat.EndConnectedShape, route.ConnectorFormat.EndConnectionSite));
        }

        // A7 Catapult drawings: behind the Catapult extension's check (the controller registered
        // as Startup does under it), a drawing's play data is read again from Catapult by its
        // LANTATRA play id; with Catapult not set up, it says so.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void A7_CatapultPlayDataIsReadAgainIntoTheDrawing(string officeType)
        {
            OnSta(() =>
            {
                using (var server = new MileNor.Servers.HostServer())
                using (var book = Book.Of(officeType))
                {
                    server.Start("Catapult");
                    var settings = (MileNor.Playbook.Settings)ServiceRegistry.Get<IPlaybookSettings>();
                    settings.HostEnvironments = new Dictionary<string, string> { { "Catapult", "dev" } };
                    var web = new System.Net.WebClient { BaseAddress = MileNor.Servers.HostServer.DevHosts["Catapult"] };
                    string Post(string route, Newtonsoft.Json.Linq.JObject body) { web.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json"; return web.UploadString(route, body.ToString()); }
                    web.Headers["Authorization"] = "Bearer " + Newtonsoft.Json.Linq.JObject.Parse(Post("auth/login", new Newtonsoft.Json.Linq.JObject { ["email"] = "coach@example.org" }))["token"];
                    Post("plays", new Newtonsoft.Json.Linq.JObject { ["name"] = "Trips Right", ["playFieldValues"] = new Newtonsoft.Json.Linq.JObject { ["lantatra.lantatra_playid"] = "41", ["down"] = "3" } });

                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.ICatapultSettings>(settings);
                    var api = new MileNor.Integrations.Core.ClientAPIs.CatapultAPIService();
                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.ICatapultAPIService>(api);
                    ServiceRegistry.Add<ICatapultUrlsAPIService>(api);
                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.ICatapultController>(new MileNor.Integrations.Core.Controllers.CatapultController());
                    var catapult = ServiceRegistry.Get<MileNor.Integrations.Core.Interfaces.ICatapultController>();

                    book.PickTemplate("One Up");
                    book.Controller.AddTemplate();
                    book.Add(book.Play("Trips Right"));
                    var drawing = book.Drawing();
                    drawing.Slot().PlayData = new Dictionary<string, string> { { "lantatra.lantatra_playid", "41" } };
                    settings.CatapultSettings = null;
                    Assert.Contains(Messages(() => catapult.RefreshDocument()), m => m.Contains("Catapult is not available"));

                    settings.CatapultSettings = new MileNor.Integrations.Core.Models.Catapult.CatapultSettings();
                    AdysTech.CredentialManager.CredentialManager.SaveCredentials(MileNor.Core.Structs.CredentialTargets.Catapult, new System.Net.NetworkCredential("coach@example.org", "secret"));
                    try { Assert.True(api.Login()); }
                    finally { AdysTech.CredentialManager.CredentialManager.RemoveCredentials(MileNor.Core.Structs.CredentialTargets.Catapult); }
                    book.Deselect();
                    Assert.Contains(Messages(() => catapult.Refresh()), m => m.Contains("Please select a slot shape to refresh"));
                    drawing.Select();
                    Assert.Empty(Messages(() => catapult.Refresh()));

                    Assert.Equal("3", drawing.Slot().PlayData["down"]);
                    Assert.Equal("1", book.Read(drawing.Slot().Counter).Text);
                }
            });
        }

        // A17 Catapult page, Prepare for Offline (PowerPoint; Visio says it is not implemented):
        // a partner play added from the page (its clips' frames at the selected angles) is made a
        // video on the video host (the extension's VideoService, registered as Startup does), and
        // the zip written to the folder picked holds it as long as its clips' ranges.
        [Fact]
        public void A17_PlayPreparedForOfflineIsAsLongAsItsClipsRanges()
        {
            OnSta(() =>
            {
                using (var server = new MileNor.Servers.HostServer())
                using (var book = new PowerPointBook())
                {
                    server.Start("Video");
                    ((MileNor.Playbook.Settings)ServiceRegistry.Get<IPlaybookSettings>()).HostEnvironments = new Dictionary<string, string> { { "Video", "dev" } };
                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.IVideoService>(new MileNor.Integrations.Core.Services.VideoService());
                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.ICatapultController>(new MileNor.Integrations.Core.Controllers.CatapultController());
                    ServiceRegistry.SettingsService.Default.TryGetIntegrationDataSetting("Catapult", out IIntegrationDataSettings catapult);
                    catapult.SelectedMediaTypes = new List<MileNor.Core.Enums.MediaTypes> { MileNor.Core.Enums.MediaTypes.Video };
                    var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-a17-" + Guid.NewGuid().ToString("N"))).FullName;
                    var source = Path.Combine(folder, "source.mp4");
                    using (var make = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("ffmpeg", $"-v error -y -f lavfi -i testsrc=duration=4:size=160x120:rate=25 -pix_fmt yuv420p \"{source}\"") { UseShellExecute = false }))
                        make.WaitForExit();
                    book.PickTemplate("One Up");
                    book.Controller.AddTemplate();
                    book.App.ActivePresentation.SaveAs(Path.Combine(folder, "Week 1.pptx"));

                    // The page's Add: the play's clips of frames 25-75 (Sideline) and 50-75 (End Zone), 3 seconds at 25 fps.
                    var play = new MileNor.Playbook.Core.Models.Play { Id = "p1", Name = "Trips Right", Clips = new List<MileNor.Playbook.Core.Models.Clip>
                    {
                        new MileNor.Playbook.Core.Models.Clip { AngleId = "a1", FrameStart = 25, FrameEnd = 75, Url = new Uri(source).AbsoluteUri },
                        new MileNor.Playbook.Core.Models.Clip { AngleId = "a2", FrameStart = 50, FrameEnd = 75, Url = new Uri(source).AbsoluteUri },
                    } };
                    var rows = MileNor.Playbook.Core.Models.Play.ToDataTable(new[] { play }, new MileNor.Core.Models.Settings.JALRITECColumnSet { Name = "Scout" }).Select();
                    var angles = new List<MileNor.Core.Models.Settings.JALRITECColumnSet.JALRITECAngle> { new MileNor.Core.Models.Settings.JALRITECColumnSet.JALRITECAngle { Id = "a1", Value = "Sideline" }, new MileNor.Core.Models.Settings.JALRITECColumnSet.JALRITECAngle { Id = "a2", Value = "End Zone" } };
                    Assert.Empty(Messages(() => ((MileNor.Integrations.Core.Interfaces.IIntegrationController)ServiceRegistry.Get<MileNor.Integrations.Core.Interfaces.ICatapultController>())
                        .AddMedia("Week 1", rows, angles, new MileNor.Integrations.Core.Controllers.FolderOptions("Week 1", "Week 1"))));

                    // The page's Prepare for Offline, the folder picked in Mono's folder dialog; the zip's location shown is closed.
                    void Answer(object sender, EventArgs e)
                    {
                        foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Visible).ToList())
                            if (form.GetType().GetField("owner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(form) is System.Windows.Forms.FolderBrowserDialog dialog)
                            {
                                dialog.SelectedPath = Directory.CreateDirectory(Path.Combine(folder, "Offline")).FullName;
                                form.Controls.OfType<System.Windows.Forms.Button>().Single(b => b.Text == "OK").PerformClick();
                            }
                            else if (form.Text == "Playbook ready for offline") form.Close();
                    }
                    System.Windows.Forms.Application.Idle += Answer;
                    try { Assert.Empty(Messages(() => book.Controller.PrepareForOffline())); }
                    finally { System.Windows.Forms.Application.Idle -= Answer; }

                    var unzipped = Path.Combine(folder, "Unzipped");
                    System.IO.Compression.ZipFile.ExtractToDirectory(Path.Combine(folder, "Offline", "Week 1 (Offline).zip"), unzipped);
                    using (var probe = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("ffprobe", $"-v error -show_entries format=duration -of csv=p=0 \"{Path.Combine(unzipped, "1 Trips Right.mp4")}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
                        Assert.Equal(3.0, double.Parse(probe.StandardOutput.ReadToEnd().Trim(), System.Globalization.CultureInfo.InvariantCulture), 1);
                    Directory.Delete(folder, true);
                }
            });
        }

        // A5 with the play's file gone: Refresh says so and leaves the drawing, its title and number
        // as they were.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void A5_RefreshOfAPlayWhoseFileIsGoneKeepsTheDrawing(string officeType)
        {
            OnSta(() =>
            {
                using (var book = Book.Of(officeType))
                {
                    book.PickTemplate("One Up");
                    book.Controller.AddTemplate();
                    var play = book.Play("Trips Right");
                    book.Add(play);
                    var drawing = book.Drawing();
                    File.Delete(play.FilePath);

                    drawing.Select();
                    Assert.Contains(Messages(() => book.Controller.Refresh()), m => m.Contains(play.FilePath));
                    var slot = drawing.Slot();
                    Assert.Equal(("Trips Right", "1", 1), (book.Read(slot.Title).Text, book.Read(slot.Counter).Text, book.Read(slot.Counter).Pictures));
                }
            });
        }

        // A6 then A5: after Flip Document Horizontal, a Refresh of the active page's drawing (refreshed
        // once before) draws it with the flip that its slot holds, so it stays flipped once.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void A6_DrawingFlippedWithTheDocumentStaysFlippedOnRefresh(string officeType)
        {
            OnSta(() =>
            {
                using (var book = Book.Of(officeType))
                {
                    book.PickTemplate("One Up");
                    book.Controller.AddTemplate();
                    book.Add(book.Play("Trips Right"));
                    var drawing = book.Drawing();

                    drawing.Select();
                    book.Controller.Refresh();
                    book.Controller.FlipDocumentHorizontal();
                    drawing.Select();
                    book.Controller.Refresh();

                    Assert.True(drawing.Slot().IsFlippedHash);
                }
            });
        }

        // A14 Blank: the playbook pane's Blank puts a blank in the selected drawing's slot: no
        // picture, and the slot marked blank.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void A14_BlankReplacesTheSelectedDrawing(string officeType)
        {
            OnSta(() =>
            {
                using (var book = Book.Of(officeType))
                {
                    book.PickTemplate("One Up");
                    book.Controller.AddTemplate();
                    book.Add(book.Play("Trips Right"));
                    var drawing = book.Drawing();

                    drawing.Select();
                    Assert.Empty(Messages(() => book.Controller.UpdateItem(new MileNor.Playbook.Core.LibraryItems.BlankItem())));

                    var slot = drawing.Slot();
                    Assert.Equal((true, true, 0), (slot.IsFilled, slot.IsBlank, book.Read(slot.Counter).Pictures));
                }
            });
        }

        /// <summary>LANTATRA's play cards without their players, whose render details need WPF (which Mono lacks).</summary>
        private sealed class PlayerlessCards : MileNor.Integrations.Core.ClientAPIs.PFFAPIService, MileNor.Integrations.Core.Interfaces.IPFFAPIService
        {
            IEnumerable<LANTATRA.PlayCardSvg> MileNor.Integrations.Core.Interfaces.IPFFAPIService.GetPlayCards(IEnumerable<LANTATRA.PlayData> playData, MileNor.Core.LANTATRA.ConfigurationOverride config) =>
                playData.Select(x => new LANTATRA.PlayCardSvg { Size = new SizeF(600, 300) }).ToList();
        }

        /// <summary>PowerPoint's drawing controller with its drawing of a card (in WPF's colours) done by copying a drawn play.</summary>
        private sealed class CopiedDrawing : MileNor.Integrations.Core.Controllers.PowerPointDrawingController
        {
            private readonly string _drawn;

            public CopiedDrawing(PP.Application app, string drawn) : base(app) { _drawn = drawn; }

            protected override string CreateDrawing(LANTATRA.PlayCardSvg playCard, PlayDiagramSettings settings, MileNor.Core.LANTATRA.ConfigurationOverride configuration, MileNor.Core.Models.Settings.JALRITECColumnSet.AutoNames names)
            {
                File.Copy(_drawn, names.FilePath);
                return names.FilePath;
            }
        }

        // A7 Reimport: with a configuration made with New in the import configurations form, the
        // reimport reaches LANTATRA's play card (its players need WPF); with the card (and, in
        // PowerPoint, its drawing) given, the add-in's controllers draw the diagram, which replaces
        // the drawing and is kept beside the play's file, named for the play and its LANTATRA id.
        [Theory]
        [InlineData("ppt")]
        [InlineData("vis")]
        public void A7_CatapultReimportReplacesTheDrawing(string officeType)
        {
            OnSta(() =>
            {
                using (var server = new MileNor.Servers.HostServer())
                using (var book = Book.Of(officeType))
                {
                    server.Start("LANTATRA");
                    var settings = (MileNor.Playbook.Settings)ServiceRegistry.Get<IPlaybookSettings>();
                    settings.HostEnvironments = new Dictionary<string, string> { { "LANTATRA", "dev" } };
                    settings.CatapultSettings = new MileNor.Integrations.Core.Models.Catapult.CatapultSettings();
                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.ICatapultSettings>(settings);
                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.IDiagramConfigurationManager>(settings);
                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.IPFFAPIService>(new MileNor.Integrations.Core.ClientAPIs.PFFAPIService());
                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.IPFFController>(new MileNor.Integrations.Core.Controllers.LANTATRAController());
                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.ICatapultController>(new MileNor.Integrations.Core.Controllers.CatapultController());
                    var catapult = ServiceRegistry.Get<MileNor.Integrations.Core.Interfaces.ICatapultController>();

                    settings.TryGetDiagramConfigurations("LANTATRA", out var configurations);
                    void OnIdle(object sender, EventArgs e)
                    {
                        var form = System.Windows.Forms.Application.OpenForms.OfType<MileNor.Integrations.Core.Forms.ImportDiagramConfigurationsForm>().FirstOrDefault(f => f.Visible);
                        if (form == null) return;
                        System.Windows.Forms.Application.Idle -= OnIdle;
                        foreach (var button in new[] { "New", "Save" })
                            form.Controls.OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Text == button).PerformClick();
                    }
                    System.Windows.Forms.Application.Idle += OnIdle;
                    Assert.True(MileNor.Integrations.Core.Forms.ImportDiagramConfigurationsForm.TryUpdateDiagramConfigurations(configurations, null, out _));
                    settings.CatapultSettings.SelectedPlayDiagramSetting = configurations.SelectedPlayDiagramSetting = "New Configuration";

                    book.PickTemplate("One Up");
                    book.Controller.AddTemplate();
                    var play = book.Play("Trips Right");
                    book.Add(play);
                    var drawing = book.Drawing();
                    drawing.Slot().PlayData = new Dictionary<string, string> { { "lantatra.lantatra_playid", "41" } };
                    drawing.Select();
                    Assert.Contains(Messages(() => catapult.Reimport()), m => m.Contains("Error Getting LANTATRA Play Diagram 41") && !m.Contains("Value cannot be null"));

                    ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.IPFFAPIService>(new PlayerlessCards());
                    if (book is PowerPointBook powerPoint)
                        ServiceRegistry.Add<MileNor.Integrations.Core.Interfaces.IDrawingController>(new CopiedDrawing(powerPoint.App, powerPoint.PptPlay("Diagram").FilePath));
                    drawing.Select();
                    Assert.Empty(Messages(() => catapult.Reimport()));

                    var slot = drawing.Slot();
                    Assert.Equal((Path.Combine(Path.GetDirectoryName(play.FilePath), "Trips Right 41" + (officeType == "vis" ? ".vsdx" : ".pptx")), true, 1), (slot.Filename, File.Exists(slot.Filename), book.Read(slot.Counter).Pictures));
                }
            });
        }

        // A8 Numbering: the start number numbers the drawings on from it, a skipped drawing loses
        // its number, and reset on all slides starts each slide again at the start number; skip
        // with no drawing selected asks for one and leaves the box unticked.
        [Fact]
        public void A8_DrawingsAreNumberedFromTheRibbon()
        {
            OnSta(() =>
            {
                using (var book = new PowerPointBook())
                {
                    book.PickTemplate("Two Up");
                    book.Controller.AddTemplate();
                    foreach (var play in new[] { "Trips Right", "Blast", "Dive" })
                        book.Add(book.Play(play));
                    var slides = book.App.ActivePresentation.Slides;
                    string[] Counts() => slides.Cast<PP.Slide>().SelectMany(x => x.Shapes.Cast<PP.Shape>()).Where(x => x.Name == "TextBox 3" || x.Name == "TextBox 8").Select(x => x.TextFrame.TextRange.Text).ToArray();

                    book.UI.SetStartNumber("10");
                    Assert.Equal(new[] { "10", "11", "12", "" }, Counts());
                    book.Back(slides[1], 0);
                    book.UI.SkipNumbering(true);
                    Assert.Equal(new[] { "", "10", "11", "" }, Counts());
                    book.UI.ResetNumberingAllPages(true);
                    Assert.Equal(new[] { "", "10", "10", "" }, Counts());
                    Assert.True(ServiceRegistry.Get<IPlaybookSettings>().ResetNumbering);

                    slides[2].Select();
                    Assert.Contains(Messages(() => book.UI.SkipNumbering(true)), m => m.Contains("Please select a slot shape to skip"));
                    Assert.False(book.Control<AddinExpress.MSO.ADXRibbonCheckBox>("adxRibbonCheckBoxSkipNumbering").Pressed);
                }
            });
        }

        /// <summary>The book on Visio.</summary>
        private sealed class VisioBook : Book
        {
            public VisioBook() : base(new VisioApp(), ".vsdx") { }

            public Microsoft.Office.Interop.Visio.Application App => (Microsoft.Office.Interop.Visio.Application)Host.App.Application;

            public IEnumerable<ITemplateSlot> Slots(Microsoft.Office.Interop.Visio.Page page) =>
                MileNor.Playbook.Core.Template.VisioTemplate.Initialize(App, App.GetActiveDocumentId(), page, false).Slots.Values;

            /// <summary>The play picture on the page.</summary>
            public Microsoft.Office.Interop.Visio.Shape Picture(Microsoft.Office.Interop.Visio.Page page, int n = 0) =>
                All(page.Shapes).Where(x => x.Type == (short)Microsoft.Office.Interop.Visio.VisShapeTypes.visTypeForeignObject).ElementAt(n);

            /// <summary>The number text of each slot on the page (its counter shape's text).</summary>
            public IEnumerable<string> Counts(Microsoft.Office.Interop.Visio.Page page) =>
                Slots(page).Select(slot => All(page.Shapes).Single(x => x.Name == slot.Counter).Text);

            private static IEnumerable<Microsoft.Office.Interop.Visio.Shape> All(Microsoft.Office.Interop.Visio.Shapes shapes) =>
                shapes.Cast<Microsoft.Office.Interop.Visio.Shape>().SelectMany(x => new[] { x }.Concat(All(x.Shapes)));

            /// <summary>A play drawn on a page of its own drawing in the plays folder.</summary>
            public ILibraryItem VsdxPlay(string name)
            {
                var file = Path.Combine(Root, "Plays", name + ".vsdx");
                var document = new Microsoft.Office.Interop.Visio.Application().Documents.Add("");
                document.Pages[1].DrawRectangle(1, 1, 3, 2).Text = name;
                document.SaveAs(file);
                document.Close();
                return LibraryFactory.CreateItem(file);
            }

            public override (Func<ITemplateSlot> Slot, Action Select) Drawing()
            {
                var page = App.ActivePage;
                var window = App.ActiveWindow;
                return (() => Slots(page).First(), () => { window.Activate(); window.DeselectAll(); window.Select(Picture(page), 2); });
            }

            public override void Deselect() => App.ActiveWindow.DeselectAll();

            public override (string Text, int Pictures) Read(string shape) =>
                (All(App.ActivePage.Shapes).Single(x => x.Name == shape).Text, All(App.ActivePage.Shapes).Count(x => x.Type == (short)Microsoft.Office.Interop.Visio.VisShapeTypes.visTypeForeignObject));

            protected override void MakeTemplate(string file, params int[] groups)
            {
                var template = App.Documents.Add("");
                AddSlots(ServiceRegistry.Get<ITemplateEditorController>(), groups);
                template.SaveAs(file);
                template.Close();
            }
        }

        // A3 in Visio: the picked template goes on a new page (Add) and replaces the active page's
        // layout (Update); with no document open, Add says so.
        [Fact]
        public void A3_InVisioTemplateFromTheGalleryIsAddedAndUpdated()
        {
            OnSta(() =>
            {
                using (var book = new VisioBook())
                {
                    book.PickTemplate("One Up");
                    book.Controller.AddTemplate();
                    Assert.Single(book.Slots(book.App.ActivePage));

                    book.PickTemplate("Two Up");
                    book.Controller.UpdateTemplate();
                    Assert.Equal(2, book.Slots(book.App.ActivePage).Count());
                    Assert.Equal(1, book.App.ActiveDocument.Pages.Count);

                    book.App.ActiveDocument.Close();
                    Assert.Contains(Messages(() => book.Controller.AddTemplate()), m => m.Contains("Open a playbook document before adding a template"));
                }
            });
        }

        // A5 in Visio: a play edited on disk is taken again into its slot for the selected drawing,
        // then for every drawing of the document; with none selected, Refresh asks for one.
        [Fact]
        public void A5_InVisioRefreshTakesThePlayAgainFromItsFile()
        {
            OnSta(() =>
            {
                using (var book = new VisioBook())
                {
                    book.PickTemplate("One Up");
                    book.Controller.AddTemplate();
                    book.Add(book.Play("Trips Right"));
                    book.Add(book.Play("Blast"));
                    var pages = book.App.ActiveDocument.Pages;
                    double Height(int n) => book.Picture(pages[n]).Cells["Height"].ResultIU;
                    var before = Height(2);
                    Assert.True(before > 0);

                    book.Play("Trips Right", 80, 20);
                    book.Play("Blast", 80, 20);
                    book.App.ActiveWindow.Page = pages[1];
                    book.App.ActiveWindow.Select(book.Picture(pages[1]), 2);
                    book.Controller.Refresh();
                    Assert.Equal(before / 2, Height(1), 3);
                    Assert.Equal(before, Height(2), 3);

                    book.Controller.RefreshDocument();
                    Assert.Equal(before / 2, Height(2), 3);

                    book.App.ActiveWindow.DeselectAll();
                    Assert.Contains(Messages(() => book.Controller.Refresh()), m => m.Contains("Please select a slot shape to refresh"));
                }
            });
        }

        // A4 in Visio: Edit opens the selected slot's play; Save Copy puts a copy in the slot and
        // opens it; Duplicate puts another copy in the next empty slot; with nothing selected, Edit asks.
        [Fact]
        public void A4_InVisioDrawingIsEditedCopiedAndDuplicated()
        {
            OnSta(() =>
            {
                using (var book = new VisioBook())
                {
                    book.PickTemplate("Two Up");
                    book.Controller.AddTemplate();
                    var play = book.VsdxPlay("Trips Right");
                    book.Add(play);
                    var window = book.App.ActiveWindow;
                    var page = book.App.ActivePage;
                    void Back() { window.Activate(); window.Select(book.Picture(page), 2); }

                    window.DeselectAll();
                    Assert.Contains(Messages(() => book.Controller.Edit()), m => m.Contains("Please select a slot shape to edit"));

                    Back();
                    book.Controller.Edit();
                    Assert.Equal(play.FilePath, book.App.ActiveDocument.FullName);

                    Back();
                    var copy = Path.Combine(Path.GetDirectoryName(play.FilePath), "Trips Right copy.vsdx");
                    SaveAs("Enter new Filename", copy, () => book.Controller.SaveAs());
                    Assert.Equal(copy, book.App.ActiveDocument.FullName);
                    Assert.Equal(new[] { copy }, MileNor.Playbook.Core.Template.VisioTemplate.GetTemplateFilenames(page));

                    Back();
                    var second = Path.Combine(Path.GetDirectoryName(play.FilePath), "Trips Right 2.vsdx");
                    SaveAs("Enter new Filename", second, () => book.Controller.Duplicate());
                    Assert.Equal(second, book.App.ActiveDocument.FullName);
                    Assert.Equal(new[] { copy, second }, MileNor.Playbook.Core.Template.VisioTemplate.GetTemplateFilenames(page).OrderBy(f => f != copy));
                }
            });
        }

        // A8 in Visio: the start number numbers the drawings on from it, a skipped drawing loses its
        // number, reset on all pages starts each page again; skip with nothing selected asks for one.
        [Fact]
        public void A8_InVisioDrawingsAreNumberedFromTheRibbon()
        {
            OnSta(() =>
            {
                using (var book = new VisioBook())
                {
                    book.PickTemplate("Two Up");
                    book.Controller.AddTemplate();
                    foreach (var play in new[] { "Trips Right", "Blast", "Dive" })
                        book.Add(book.Play(play));
                    var pages = book.App.ActiveDocument.Pages;
                    string[] Counts() => pages.Cast<Microsoft.Office.Interop.Visio.Page>().SelectMany(book.Counts).ToArray();

                    book.UI.SetStartNumber("10");
                    Assert.Equal(new[] { "10", "11", "12", "" }, Counts());
                    book.App.ActiveWindow.Page = pages[1];
                    book.App.ActiveWindow.Select(book.Picture(pages[1], 0), 2);
                    book.UI.SkipNumbering(true);
                    Assert.Equal(new[] { "", "10", "11", "" }, Counts());
                    book.UI.ResetNumberingAllPages(true);
                    Assert.Equal(new[] { "", "10", "10", "" }, Counts());

                    book.App.ActiveWindow.DeselectAll();
                    Assert.Contains(Messages(() => book.UI.SkipNumbering(true)), m => m.Contains("Please select a slot shape to skip"));
                }
            });
        }

        // A6 in Visio: on a page that the add-in made from a template of the library and filled with
        // two plays, Flip Document Drawings turns every drawing over left to right.
        [Fact]
        public void A6_InVisioDrawingsOfTheDocumentAreFlipped()
        {
            OnSta(() =>
            {
                using (var book = new VisioBook())
                {
                    book.PickTemplate("Two Up");
                    book.Controller.AddTemplate();
                    book.Add(book.Play("Trips Right"));
                    book.Add(book.Play("Trips Right"));

                    book.Controller.FlipDocumentHorizontal();

                    Assert.Equal(new[] { true, true }, book.Slots(book.App.ActivePage).Select(x => x.IsFlippedHash && x.IsFilled));
                }
            });
        }
    }
}
