/*
 * Contract for the ticket server: adding a ticket, uploading a ticket file and fetching
 * categories.
 */
using MileNor.Core.Activity;
using MileNor.Core.Models.Tickets;
using System.Collections.Generic;

namespace MileNor.Core.Interfaces
{
    public interface ITicketAPI
    {
        TicketResponse AddTicket(TicketMessage ticketMessage);
        /// <summary>
        /// Takes two int ids along with the file name, so a ticket's ids must be known before its
        /// files are uploaded.
        /// </summary>
        void UploadTicketFile(int logMessageId, int fileId, string filename);
        IEnumerable<LookupItem> GetCategories();
    }
}
