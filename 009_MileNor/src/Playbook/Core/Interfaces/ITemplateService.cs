/*
 * Contract that lists the template items held in a given library.
 */
using MileNor.Core.Models;
using System.Collections.Generic;

namespace MileNor.Playbook.Core.Interfaces
{
    public interface ITemplateService
    {
        IEnumerable<ITemplateItem> GetLibraryTemplateItems(JALRITECLibrary library);
    }
}
