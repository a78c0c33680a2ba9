using System.Collections.Generic;
using System.Linq;

namespace MileNor.PlayEditor.Models
{
    /// <summary>
    /// A saved play wizard of the play editor: a name and the libraries it steps through (the
    /// newer line's counterpart of MileNor.Core.PlayEditing.PlayWizard).
    /// </summary>
    public class PlayWizard
    {
        public string Name { get; set; }

        public IEnumerable<PlayEditorLibrarySettings> Libraries { get; set; } = Enumerable.Empty<PlayEditorLibrarySettings>();
    }
}
