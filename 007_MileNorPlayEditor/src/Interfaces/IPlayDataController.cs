/*
 * Declares what a play-data controller offers: five events, read-only state such as Filename,
 * ImageIndex and Thumbnails, and methods that pass play data in and out as a string or through a
 * DataTable. Its FileOpened, FileClosed and BeforeSave methods take an untyped host object, the
 * same three signatures that IPlayEditorUIController declares.
 */
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using MileNor.PlayEditor.Controllers;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace MileNor.PlayEditor.Interfaces
{
    public interface IPlayDataController
    {
        event EventHandler<ScoutFileOpenedEventArgs> ScoutFileOpened;

        event EventHandler<ScoutFileClosedEventArgs> ScoutFileClosed;

        event EventHandler<ScoutFileBeforeSaveEventArgs> ScoutFileBeforeSave;

        event EventHandler SelectedSlideChanged;

        event EventHandler SelectionChanged;

        string Filename { get; }

        bool LastDocument { get; }

        PlayDataThumbnails Thumbnails { get; }

        int ImageIndex { get;}

        string FileFilter { get; }

        List<DirectoryInfo> GetFolders(string folder);

        bool EnsureFileSaved();

        void OpenPracticeFile(string practiceFile);

        void RaiseSelectedSlideChanged();

        void RaiseSelectionChanged();

        void SetPlayData(string json);

        string GetPlayData();

        void FileOpened(object hostObj);

        void FileClosed(object hostObj);

        void BeforeSave(object hostObj);

        /// <summary>
        /// Try pattern: the bool result reports success, and dataTable is meant to be read only
        /// after a true result.
        /// </summary>
        bool TryOpenPlayDataFile(JALRITECColumnSet columnSet, out DataTable dataTable);

        void Export(TagPlayData playData);

        void HandDraw(IPlayEditorItem item);

        /// <summary>
        /// Same Try pattern: the caller gives an index and reads slideName only when the result is
        /// true.
        /// </summary>
        bool TryGetSlideNameForIndex(int idx, out string slideName);

        int GetIndexForSelected();

        bool TrySelectSlide(int index);
    }
}
