/*
 * An internal named library at a path that holds practices; add, rename and remove each report
 * success as a bool.
 */
using System.Collections.Generic;

namespace MileNor.PlayEditor.Interfaces
{
    internal interface IScoutLibrary
    {
        string Name { get; }

        string Path { get; }

        List<IScoutPractice> Items { get; }

        bool AddItem(string name);

        bool RenameItem(IScoutPractice item, string newName);

        bool RemoveItem(IScoutPractice item);
    }
}
