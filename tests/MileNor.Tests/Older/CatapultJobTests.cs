using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using AddinExpress.MSO;
using AdysTech.CredentialManager;
using Microsoft.Office.Core;
using MileNor.Core.Helpers;
using MileNor.PowerPoint.Helpers;
using MileNor.Servers;
using Newtonsoft.Json.Linq;
using OfficeHost;
using Xunit;
using PPT = Microsoft.Office.Interop.PowerPoint;
using VIO = Microsoft.Office.Interop.Visio;

namespace MileNor.Tests.Older
{
    public class CatapultJobTests
    {
        // B15 Refresh Play Data and Refresh All, in both hosts: the play in the selected slot (a template made with the template
        // editor, the play added to it) names its LANTATRA play id in the column that Data File Settings names (a new user's
        // default, or one named there, matched whatever its case); signed in to Catapult, that play's data is read from Catapult
        // and merged into the play's file, each refresh again, Refresh All into a second play too. With no Catapult video
        // in the playbook, Prepare and Present says so.
        [Theory]
        [InlineData("powerpoint", "LtId")]
        [InlineData("visio", "lantatra.lantatra_playid")]
        public void RefreshPlayDataWritesCatapultsDataIntoThePlay(string hostName, string column)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-catapult-" + Guid.NewGuid().ToString("N"))).FullName;
            var thunder = MileNor.Settings.Default.ThunderCloudSettings;
            var savedMappings = thunder.CatapultLANTATRAFieldMappings;
            using (var server = new HostServer())
            using (var older = new OlderJobs(hostName == "visio" ? new VisioApp() : new PowerPointApp(), "Catapult"))
            {
                server.Start("Catapult");
                var web = new WebClient { BaseAddress = HostServer.DevHosts["Catapult"] };
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                web.Headers["Authorization"] = "Bearer " + JObject.Parse(web.UploadString("auth/login", "{ email: 'coach@example.org' }"))["token"];
                var posted = JObject.Parse(web.UploadString("plays", "{ name: 'Trips Right', playFieldValues: { 'lantatra.lantatra_playid': '41', 'down': '3' } }"));
                CredentialManager.SaveCredentials("JALRITEC.ThunderCloud", new NetworkCredential("coach@example.org", "secret"));
                var templateFolder = older.Module.TemplateController.TemplateFolder;
                try
                {
                    thunder.CatapultLANTATRAFieldMappings = column == "lantatra.lantatra_playid" ? new Dictionary<string, string>() : new Dictionary<string, string> { { "lantatra.lantatra_playid", column } };
                    var data = new Dictionary<string, string> { { column, "41" }, { "down", "1" } };
                    var playFile = hostName == "visio" ? OlderPlaybookJobTests.AddVisioPlay(older, folder, data) : AddPowerPointPlay(older, folder, data);
                    var secondFile = Path.Combine(folder, "Second" + Path.GetExtension(playFile));
                    File.Copy(playFile, secondFile);

                    older.Click("adxRibbonButtonCatapultRefreshPlayData");
                    Assert.Equal("3", PlayData(older, playFile)["down"]);
                    // The play keeps its own data (its id) with Catapult's merged in: Refresh All takes Catapult's changed value, into both plays.
                    older.Module.PlaybookController.AddPlayToNextEmptySlot(new FileHelper(secondFile));
                    web.UploadString("plays/" + posted["id"], "PUT", "{ playFieldValues: { 'down': '4' } }");
                    older.Click("adxRibbonButtonCatapultRefreshAllPlayData");
                    older.Click("adxRibbonButtonCatapultPresent");

                    var refreshed = PlayData(older, playFile);
                    Assert.Equal(new[] { "41", "4", "4" }, new[] { refreshed[column.ToLower()], refreshed["down"], PlayData(older, secondFile)["down"] });
                    // Prepare and Present: the play holds no Catapult video.
                    older.AssertShown("The file does not contain videos for download");
                }
                finally
                {
                    thunder.CatapultLANTATRAFieldMappings = savedMappings;
                    older.Module.TemplateController.TemplateFolder = templateFolder;
                    CredentialManager.RemoveCredentials("JALRITEC.ThunderCloud");
                    Directory.Delete(folder, true);
                }
            }
        }

        // Catapult's Export Data writes the play data of the playbook's plays into the workbook named in its dialog.
        [Theory]
        [InlineData("powerpoint")]
        [InlineData("visio")]
        public void ExportDataWritesThePlaysDataToAWorkbook(string hostName)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "milenor-catapult-" + Guid.NewGuid().ToString("N"))).FullName;
            using (var older = new OlderJobs(hostName == "visio" ? new VisioApp() : new PowerPointApp()))
            {
                var templateFolder = older.Module.TemplateController.TemplateFolder;
                try
                {
                    var data = new Dictionary<string, string> { { "playid", "41" }, { "down", "3" } };
                    if (hostName == "visio") OlderPlaybookJobTests.AddVisioPlay(older, folder, data); else AddPowerPointPlay(older, folder, data);
                    older.Answer = form =>
                    {
                        if (!(form is MileNor.Forms.PlayDataExport)) return false;
                        var texts = OlderJobs.All(form).OfType<System.Windows.Forms.TextBox>().ToList();
                        texts[0].Text = "Week 1";
                        texts[1].Text = folder;
                        ((System.Windows.Forms.Button)form.Controls.Find("btnOk", true).Single()).PerformClick();
                        return true;
                    };

                    older.Click("adxRibbonButtonCatapultExportExcel");

                    using (var workbook = new ClosedXML.Excel.XLWorkbook(Path.Combine(folder, "Week 1.xlsx")))
                    {
                        var rows = workbook.Worksheet(1).RowsUsed().Select(r => r.Cells().Select(c => c.GetString()).ToList()).ToList();
                        Assert.Equal(new[] { "playid", "down" }, rows[0]);
                        Assert.Equal(new[] { "41", "3" }, rows.Skip(1).Single());
                    }
                }
                finally
                {
                    older.Module.TemplateController.TemplateFolder = templateFolder;
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>A template made with the template editor (one drawing box) picked in the gallery and added; a play drawing with the data put into its box and selected.</summary>
        private static string AddPowerPointPlay(OlderJobs older, string folder, Dictionary<string, string> data)
        {
            var app = (PPT.Application)older.Host.App.Application;
            var slide = app.ActivePresentation.Slides[1];
            older.Click("adxRibbonButtonAddContainer");
            slide.Shapes[slide.Shapes.Count].Select();
            older.Control<ADXRibbonEditBox>("adxRibbonEditBoxGroupNo").Change("1");
            older.Control<ADXRibbonComboBox>("adxRibbonComboBoxType").Change("Drawing");
            older.Click("adxRibbonButtonApply");
            app.ActivePresentation.SaveCopyAs(Path.Combine(folder, "Scout.pptx"));
            older.Module.TemplateController.TemplateFolder = folder;
            older.Control<ADXRibbonGallery>("adxRibbonGalleryTemplate").Select(0);
            older.Click("adxRibbonButtonAddTemplate");
            var play = app.Presentations.Add(MsoTriState.msoFalse);
            var drawing = play.Slides.Add(1, PPT.PpSlideLayout.ppLayoutBlank);
            drawing.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 100, 300, 20, 20);
            PlayHelper.SetPlayData(drawing, data);
            var playFile = Path.Combine(folder, "Trips Right.pptx");
            play.SaveAs(playFile);
            play.Close();
            older.Module.PlaybookController.AddPlayToNextEmptySlot(new FileHelper(playFile));
            var added = app.ActivePresentation.Slides[app.ActivePresentation.Slides.Count];
            added.Shapes.Cast<PPT.Shape>().Single(s => s.Type == MsoShapeType.msoGroup).Select();
            return playFile;
        }

        /// <summary>The play data stored in the play's file.</summary>
        private static Dictionary<string, string> PlayData(OlderJobs older, string playFile)
        {
            if (older.Host.App.Application is VIO.Application visio)
            {
                var document = visio.Documents.Open(playFile);
                try { return MileNor.Visio.Helpers.PlayHelper.GetPlayData(document.Pages[1]); }
                finally { document.Close(); }
            }
            var refreshed = ((PPT.Application)older.Host.App.Application).Presentations.Open(playFile, MsoTriState.msoTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
            try { return refreshed.Slides[1].GetPlayData(); }
            finally { refreshed.Close(); }
        }
    }
}
