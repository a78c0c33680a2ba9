using System.Collections.Generic;

namespace MileNor.Core.Models.Export
{
    /// <summary>
    /// What the Merge Files dialog hands its caller: the files to merge in order, whether they are
    /// play editor files (their pages keep the play editor's naming), and either the file to write
    /// or the choice to merge into the open document.
    /// </summary>
    public class MergeOptions
    {
        public List<string> FilesToMerge { get; set; } = new List<string>();
        public bool PlayEditorFile { get; set; }
        public string OutputFile { get; set; }
        public bool MergeIntoActiveDocument { get; set; }
    }
}
