/*
 * Uploads the active file's plays to GoRout as PNG images, with each subclass supplying the
 * options dialog through TryGetUploadOptions. Login goes through the registered GoRout API
 * service's single sign-on. Export fetches the practice list and asks for upload options.
 * ExportToGoRout then renders the chosen range to PNGs, optionally by first filling a template,
 * and uploads them ten per request. Temporary PNGs are deleted and the wait panel is hidden
 * whatever the outcome, and exceptions are reported through the message service.
 */
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Core.Interfaces;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Helpers;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.GoRout;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Integrations.Core.Controllers
{
    public abstract class GoRoutController : IGoRoutController, IExportPartnerController
    {
        /// <summary>
        /// Because this is true, the partner UI controller calls Login before Export.
        /// </summary>
        public bool LoginRequired => true;

        public bool Login()
        {
            if (ServiceRegistry.TryGet<IGoRoutAPIService>(out var goRoutService))
            {
                return goRoutService.LoginSSO();
            }
            else
            {
                ServiceRegistry.MessageService.HandleWarning("GoRout API Service not found.");
                return false;
            }
        }

        public void Export()
        {
            try
            {
                // With no active file controller registered, the export does nothing and shows no
                // message.
                if(ServiceRegistry.TryGet<IActiveFileController>(out var activeFileController))
                {
                    // A null count and a zero count both lead to the Empty File warning.
                    if (activeFileController.Count is int count && count > 0)
                    {
                        int fileCount = count;
                        string name = activeFileController.Name;

                        if (ServiceRegistry.TryGet<IGoRoutAPIService>(out var goRoutService))
                        {
                            IEnumerable<Practice> practices = null;

                            try
                            {
                                ServiceRegistry.WaitingService.ShowPanelWait("Getting GoRout Practices...");
                                // If this throws, the finally hides the wait panel and the
                                // exception reaches the outer catch, so no options dialog is
                                // shown.
                                practices = goRoutService.GetPractices();
                            }
                            finally
                            {
                                ServiceRegistry.WaitingService.Hide();
                            }

                            // This returns false when no options are chosen, and then nothing is
                            // uploaded.
                            if(TryGetUploadOptions(name, fileCount, practices, out var options))
                            {
                                ExportToGoRout(options);
                            }
                        }
                        else
                        {
                            ServiceRegistry.MessageService.HandleWarning("GoRout API Service not found.");
                        }
                    }
                    else
                    {
                        ServiceRegistry.AlertService.ShowWarning("There is nothing to export from the current file.", "Empty File");
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred during GoRout export.", ex);
            }
            finally
            {
                ServiceRegistry.WaitingService.Hide();
            }
        }

        /// <summary>
        /// Each subclass implements this to show its own options form. It returns whether options
        /// were produced.
        /// </summary>
        protected abstract bool TryGetUploadOptions(string name, int count, IEnumerable<Practice> practices, out GoRoutUploadOptions options);

        private void ExportToGoRout(GoRoutUploadOptions options)
        {
            List<string> pngFiles = [];

            try
            {
                ServiceRegistry.WaitingService.ShowPanelWait("Getting files ready for upload...");

                // With Transform set, the code fills the chosen template from the active file into
                // a temporary file and renders that file. Otherwise it renders the active file's
                // range directly.
                if (options.Transform)
                {
                    ServiceRegistry.WaitingService.UpdateMessage($"Transforming files...");

                    // Without registered playbook settings, default fill options are used. The LOS
                    // flip chosen in the form is applied to whichever fill options object is used.
                    var fillOptions = ServiceRegistry.TryGet<IPlaybookSettings>(out var playbookSettings) ? playbookSettings.FillOptions : new FillOptions();
                    var playbookService = ServiceRegistry.Get<ITemplateExportService>();
                    var extension = Path.GetExtension(options.Template);
                    var path = MileNor.Core.Helpers.FileHelper.GetRandomFilePathForExtension("JALRITECGoRout", extension);

                    fillOptions.FlipDrawingLos = options.FlipLOS;
                    playbookService.ActiveFileToNewTemplate(options.Template, path, fillOptions, options.Range);

                    ServiceRegistry.WaitingService.UpdateMessage($"Converting files...");

                    pngFiles = ServiceRegistry.ExportService.FileToPngs(path);

                    // The temporary template file is deleted once its PNGs have been produced.
                    MileNor.Core.Helpers.FileHelper.SafeDeleteFile(path);
                }
                else
                {
                    ServiceRegistry.WaitingService.UpdateMessage($"Converting files...");

                    pngFiles = ServiceRegistry.ExportService.ActiveFileToPngs(options.Range);
                }

                if (ServiceRegistry.TryGet<IGoRoutAPIService>(out var goRout))
                {
                    var all_responses = new List<UploadPlayResponse>();
                    int i = 1;

                    // Each file is paired with its index and grouped by index / 10. For example,
                    // 23 files give batches of 10, 10 and 3, numbered 1, 2 and 3 in the progress
                    // message.
                    foreach (var chunk in pngFiles.Select((file, n) => (file, n)).GroupBy(x => x.n / 10, x => x.file))
                    {
                        ServiceRegistry.WaitingService.UpdateMessage($"Uploading files to GoRout {i}...");
                        // Each batch's files are read fully into memory as byte arrays, each
                        // paired with its file name.
                        var files = chunk.Select(filePath => (File.ReadAllBytes(filePath), Path.GetFileName(filePath))).ToList();

                        var request = new UploadPlayRequest
                        {
                            Name = options.Name,
                            PracticeId = options.PracticeId,
                            BlockId = options.BlockId,
                            Files = files
                        };

                        var response = goRout.UploadPlay(request);
                        all_responses.Add(response);
                        i++;
                    }

                    // This is shown once every batch has been sent. An exception from UploadPlay
                    // ends the loop early and reaches Export's catch instead.
                    ServiceRegistry.MessageService.HandleInformation("GoRout upload completed successfully.", "Upload Complete");
                }
            }
            finally
            {
                // The PNGs are deleted even when conversion or upload fails partway through. If
                // the list is empty, there is nothing to delete.
                foreach (var filePath in pngFiles)
                {
                    MileNor.Core.Helpers.FileHelper.SafeDeleteFile(filePath);
                }

                ServiceRegistry.WaitingService.Hide();
            }
        }
    }
}
