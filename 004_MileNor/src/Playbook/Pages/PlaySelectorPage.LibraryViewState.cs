/*
 * Holds the state of the library view: its path, the focused folder, the selected item and that
 * item's folder, and which folders are open.
 */
using MileNor.Playbook.Core.Interfaces;
using System;
using System.Collections.Generic;

namespace MileNor.Playbook.Pages
{
    public partial class PlaySelectorPage : MileNor.Core.Controls.MultiViewPage
    {
        /// <summary>
        /// Only reference equality can identify this tag.
        /// </summary>
        private static readonly object LoadingPlaceholderTag = new object();
        private sealed class LibraryViewState
        {
            public string LibraryPath;
            public string FocusedFolder;
            public string SelectedItemFolder;
            public ILibraryItem SelectedItem;
            /// <summary>
            /// Open folders match ignoring case.
            /// </summary>
            public readonly HashSet<string> OpenFolders =
                new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
