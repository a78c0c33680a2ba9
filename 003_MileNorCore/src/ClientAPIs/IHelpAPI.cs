/*
 * Declares one call that returns the help links as an enumerable.
 */
using System.Collections.Generic;
using MileNor.Core.Models.Help;

namespace MileNor.Core.ClientAPIs
{
    public interface IHelpAPI
    {
        IEnumerable<HelpLinks> GetHelpLinks();
    }
}
