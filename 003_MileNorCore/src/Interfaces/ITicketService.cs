/*
 * Contract for creating support tickets, either from an optional exception alone or with full
 * details, and for listing categories.
 */
using MileNor.Core.Activity;
using MileNor.Core.Models.Tickets;
using System;
using System.Collections.Generic;

namespace MileNor.Core.Interfaces
{
    public interface ITicketService
    {
        void CreateTicket(Exception ex = null);
        /// <summary>
        /// The full form takes contact details, comments, a create flag, attached files and
        /// category ids, with the exception optional.
        /// </summary>
        void CreateTicket(string email, string username, string comments, bool createTicket, TicketFile[] files, int[] categories, Exception ex = null);
        IEnumerable<LookupItem> GetCategories();
    }
}
