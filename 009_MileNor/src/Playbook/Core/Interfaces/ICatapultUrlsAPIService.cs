/*
 * Contract that maps an element id to a list of URL strings.
 */
using System.Collections.Generic;

namespace MileNor.Playbook.Core.Interfaces
{
    public interface ICatapultUrlsAPIService
    {
        List<string> GetUrlsForElement(string elementId);
    }
}
