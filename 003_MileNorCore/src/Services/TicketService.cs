/*
 * Collects support ticket details, either from a SubmitTicketForm dialog or directly from the
 * caller, and sends them through the injected ITicketAPI together with licence, environment and
 * optional exception data. After a successful AddTicket call, each file the response lists is
 * uploaded if it still exists on disk, and the user then sees a success message or a warning
 * naming the missing files. A failed response is shown through the message service rather than
 * thrown. Loading categories never throws and never returns null.
 */
using MileNor.Core.Forms;
using MileNor.Core.Interfaces;
using MileNor.Core.Activity;
using MileNor.Core.Models.Tickets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace MileNor.Core.Services
{
    public class TicketService : ITicketService
    {
        private readonly ITicketAPI _ticketAPI;

        public TicketService(ITicketAPI ticketAPI)
        {
            // A null API is rejected here, so later calls can use _ticketAPI without checking it.
            this._ticketAPI = ticketAPI ?? throw new ArgumentNullException(nameof(ticketAPI));
        }

        void ITicketService.CreateTicket(Exception ex)
        {
            // The flag tells the form whether an exception goes with the ticket; nothing is sent
            // unless the dialog closes with OK.
            using (var form = new SubmitTicketForm(ex != null))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.CreateTicketInternal(form.Email, form.UserName, form.Comments,
                        form.CreateTicket, form.FilesToUpload, form.SelectedCategories, ex);
                }
            }
        }

        void ITicketService.CreateTicket(string email, string username, string comments, bool createTicket, TicketFile[] files, int[] categories, Exception ex)
        {
            this.CreateTicketInternal(email, username, comments, createTicket, files, categories, ex);
        }

        IEnumerable<LookupItem> ITicketService.GetCategories()
        {
            try
            {
                // A null result from the API and any thrown exception both end as an empty
                // sequence; a thrown exception is reported to the user first.
                return _ticketAPI.GetCategories() ?? Enumerable.Empty<LookupItem>();
            }
            catch (Exception ex) {
                ServiceRegistry.MessageService.HandleException("The ticket categories could not be loaded.", ex);
                return Enumerable.Empty<LookupItem>();
            }
        }

        private void CreateTicketInternal(string email, string username, string comments, bool createTicket, TicketFile[] files, int[] categories, Exception ex)
        {
            var licenseService = ServiceRegistry.LicensingService;
            var env = ServiceRegistry.AddInEnvironment;
            var messageService = ServiceRegistry.MessageService;

            // The three exception fields are null when ex is null.
            var ticket = new TicketMessage
            {
                Key = licenseService.Key,
                Email = email,
                UserName = username,
                UserComments = comments,
                SupportContact = 1,
                ApplicationType = env.OfficeApplicationType,
                Version = env.AppVersion,
                DocumentsFolder = env.UserDocumentsPath,
                ExceptionMessage = ex?.Message,
                ExceptionStack = ex?.StackTrace,
                ExceptionAsStr = ex?.ToString(),
                InstallFolder = env.AppExecutingPath,
                CreateTicket = createTicket,
                FilesToUpload = files,
                SupportCategories = categories
            };

            var response = _ticketAPI.AddTicket(ticket);

            if (response.IsSuccessful)
            {
                var missingFiles = new List<string>();

                // Each response entry's FileIndex points into the files array passed in: if the
                // response lists indexes 0 and 2 and only files[0] exists on disk, files[0] is
                // uploaded under its FileId and files[2] goes into the missing list.
                foreach (var fileResponse in response.Files)
                {
                    if (System.IO.File.Exists(files[fileResponse.FileIndex].FileName))
                    {
                        _ticketAPI.UploadTicketFile(
                            response.LogMessageId,
                            fileResponse.FileId,
                            files[fileResponse.FileIndex].FileName);
                    }
                    else
                    {
                        missingFiles.Add(files[fileResponse.FileIndex].FileName);
                    }
                }

                if (missingFiles.Count > 0)
                {
                    // The finished text is this header, then a blank line, then one missing file
                    // name per line.
                    var sbMissing = new StringBuilder("The ticket has been created, but the following Files could not be found and were not uploaded:");
                    sbMissing.AppendLine();
                    foreach (string fileName in missingFiles) {
                        sbMissing.AppendLine();
                        sbMissing.Append(fileName);
                    }

                    messageService.HandleWarning(sbMissing.ToString(), "Upload Warning!", false);
                }
                else
                {
                    messageService.HandleInformation("The ticket and associated files have been created!", "Upload Success!", false);
                }
            }
            else
            {
                // The API's failure reason is appended to the message; no exception object is
                // passed because none was caught.
                messageService.HandleException(
                    "Could not create ticket no upload files to MileNor.  Reason: " + response.Message,
                    null,
                    "Upload Failed!",
                    false
                );
            }
        }
    }
}
