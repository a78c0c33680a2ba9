/*
 * Posts a support ticket as a log message, uploads files against its returned ids and reads the
 * ticket categories. Each method uses the same lazily built RestSharp client and checks its
 * response through EnsureResponseWasSuccessful. The ids of the response from AddTicket feed
 * UploadTicketFile.
 */
using System.Collections.Generic;
using System.IO;
using MileNor.Core.Activity;
using MileNor.Core.Extensions;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Tickets;
using RestSharp;

namespace MileNor.Core.ClientAPIs
{
    /// <summary>
    /// Client of the log messages routes of the application API, through which support tickets
    /// and their files are sent.
    /// </summary>
    public class TicketAPI : ITicketAPI
    {
        private static readonly string logMessagesResource = "logmessages";
        private static readonly string logCategoriesResource = "logmessages/categories";
        /// <summary>
        /// For example, message 12 and file 3 give "logmessages/12/file/3".
        /// </summary>
        private static readonly string logMessagesResourceFormat = "logmessages/{0}/file/{1}";

        /// <summary>
        /// The host and function key are read once, when the client property first builds this.
        /// </summary>
        private RestClient _client = null;

        private RestClient client
        {
            get
            {
                if (_client == null)
                {
                    var options = new RestClientOptions(ServiceRegistry.HostService.ApplicationAPIHost ?? "");
                    _client = new RestClient(options);
                    _client.AddDefaultHeader("x-functions-key", APIs.FunctionKey);
                }
                return _client;
            }
        }

        TicketResponse ITicketAPI.AddTicket(TicketMessage ticketMessage)
        {
            var request = new RestRequest(logMessagesResource, Method.Post).AddJsonBody(ticketMessage);
            var response = client.Execute<TicketResponse>(request);
            client.EnsureResponseWasSuccessful(request, response);
            // The parsed TicketResponse, or null when the body did not parse.
            return response.Data;
        }

        void ITicketAPI.UploadTicketFile(int logMessageId, int fileId, string filename)
        {
            var request = new RestRequest(string.Format(logMessagesResourceFormat, logMessageId, fileId), Method.Post);
            // The whole file is read into memory. The form part is named after the file's name
            // alone, for example "a.txt" for C:\logs\a.txt.
            request.AddFile(Path.GetFileName(filename), File.ReadAllBytes(filename), filename);
            // Forces a multipart body even though the request carries no other parameters.
            request.AlwaysMultipartFormData = true;
            var response = client.Execute(request);
            client.EnsureResponseWasSuccessful(request, response);
        }

        IEnumerable<LookupItem> ITicketAPI.GetCategories()
        {
            var request = new RestRequest(logCategoriesResource, Method.Get);
            var response = client.Execute<List<LookupItem>>(request);
            client.EnsureResponseWasSuccessful(request, response);
            return response.Data;
        }
    }
}
