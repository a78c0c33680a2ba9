/*
 * Contract for a template file in a library: its path, names, write time and thumbnail, with
 * actions to edit, show in folder, copy, rename or save as a new file.
 */
using System;
using System.Drawing;

namespace MileNor.Playbook.Core.Interfaces
{
    public interface ITemplateItem
    {
        string FilePath { get; }
        string Name { get; }
        string NameToEdit { get; }
        DateTime LastWriteTimeUtc { get; }
        Image Thumbnail { get; }
        int ImageIndex { get; }

        void Edit();
        void ViewInFolder();
        void Copy(string copyName);
        void Rename(string newName);
        bool TrySaveAs(string copyName, out string filePath);
    }
}
