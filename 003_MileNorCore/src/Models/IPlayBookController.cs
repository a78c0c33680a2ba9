/*
 * Declares the controller that the add-in module and its panels work through. It exposes the
 * active playbook and slot, offers ActiveSlotChanged and DrawingPathChanged for listeners, and
 * takes the plays, videos, templates, exports and re-imports the user asks for. Unlike IPlayBook's
 * matching members, its slot methods take no FillOptions and the Selected ones take no slot, so
 * the implementer supplies both from its own state. Export members take SVGPage sequences or
 * ExportOptions. The re-import members take the IPFFImportController that fetches each LANTATRA
 * diagram.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MileNor.Core.Helpers;
using MileNor.Core.PlayParser;
using MileNor.Core.ThunderCloud;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Contract for the controller behind the older add-in's playbook: the active playbook and its
    /// slots, the plays and videos put into them, refresh, flip, export and conversion. Written from
    /// what the add-in module, its panels and LogMessage call and what the hosts' controllers override.
    /// </summary>
    public interface IPlayBookController
    {
        event EventHandler ActiveSlotChanged;
        event EventHandler DrawingPathChanged;

        ILicenseManager LicenseManager { get; }
        IPlayBook ActivePlayBook { get; }
        ISlot ActiveSlot { get; }
        TemplateFile SelectedTemplate { get; }
        string DrawingFolder { get; set; }
        string DefaultDrawingFolder { get; }
        string StatusProExportFolder { get; set; }
        string[] SupportImageTypes { get; }
        string[] SupportVideoTypes { get; }
        bool SuportsVideo { get; }
        IEnumerable<string> AvalableLayers { get; }

        void Unload();
        /// <summary>
        /// The returned controller is IDisposable, so whoever creates it should dispose of it when
        /// finished.
        /// </summary>
        IAppController CreateAppController();
        void SelectionChanged(object hostObj);
        void ViewChanged(object hostObj);

        /// <summary>
        /// includeBlanks defaults to true only for calls made through this interface type, and the
        /// overload that takes pages has no default.
        /// </summary>
        IEnumerable<string> GetFileNames(bool includeBlanks = true);
        IEnumerable<string> GetFileNames(int[] pagesToExport, bool includeBlanks);
        /// <summary>
        /// Image here is System.Drawing's, while the page sizes in this contract are written out as
        /// System.Windows.Size, so the two size and image types are not interchangeable.
        /// </summary>
        Image GetThumbnail(string filePath, bool highRes);
        void RenameFile(string fileName, string newFileName);

        void AddPlayToNextEmptySlot(FileHelper selectedFileInfo);
        void InsertSelectedSlotWithPlay(FileHelper selectedFileInfo);
        void UpdateSelectedSlotWithPlay(FileHelper selectedFileInfo);
        void UpdatePlaybookWithPlays(IEnumerable<FileHelper> selectedFileInfo);
        void UpdatePlaybookActivePageWithPlays(IEnumerable<FileHelper> selectedFileInfo);
        void ClearSelectedSlot(DeleteType deleteType);
        void MakeBlankToNextEmptySlot();
        void MakeSelectedSlotBlank();

        void AddVideoToNextEmptySlot(VideoInfo video);
        void InsertSelectedSlotWithVideo(VideoInfo video);
        void UpdateSelectedSlotWithVideo(VideoInfo video);
        /// <summary>
        /// Both prepare methods return a bool, and the caller is left to check it before going on.
        /// </summary>
        bool PrepareVideoForOffline(string folder, string hostType, FillOptions fillOptions);
        bool PrepareVideoForPresentation(ThunderPlayerSettings playerSettings, FillOptions fillOptions);
        string BuildPlaceHolderFilePath(string path, string name, string option = "");
        string BuildPlaceHolder(VideoInfo videoInfo);
        string BuildFieldBackgroundPlay(string path, string name, string imageFile, System.Windows.Size pageSize, Dictionary<string, string> playData);

        void AddTemplate();
        void UpdateTemplate();
        void UpdateNumbering(bool useLettering, string startNumber);

        void ExportToFolder(FillOptions fillOptions, ExportOptions exportOptions);
        void ExportToStatusPro(IEnumerable<SVGPage> svgPages, PlayDiagramSettings playDiagramSettings);
        void ExportToGoArmyEdge(IEnumerable<SVGPage> svgPages, string extension);
        void ExportTo3DViewer(IEnumerable<SVGPage> svgPages);

        void EditActivePlay(List<string> stencils, FillOptions fillOptions);
        void SaveAsActivePlay(List<string> stencils, FillOptions fillOptions);
        void OpenPlay(string fileName, List<string> stencils);
        void RefreshActivePlay(FillOptions fillOptions);
        void RefreshActivePlayData(FillOptions fillOptions);
        void RefreshPlayData(FillOptions fillOptions);
        /// <summary>
        /// Unlike the overload above, this one takes one file and its data in place of FillOptions,
        /// and lantatraPlayIdColumn is given as a plain string key.
        /// </summary>
        void RefreshPlayData(string fileName, Dictionary<string, string> data, string lantatraPlayIdColumn);
        void ApplyPlayData(System.IO.FileInfo fileInfo, Dictionary<string, string> playData);
        void RefreshPlays(FillOptions fillOptions);
        void RefreshActivePagePlays(FillOptions fillOptions);
        void FlipPlaysLos(FillOptions fillOptions);
        void FlipPlaysHash(FillOptions fillOptions);
        /// <summary>
        /// The import controller's DownloadPlay returns the file name of each drawing it makes, and
        /// these re-import members are handed that controller to use.
        /// </summary>
        void ReimportActiveLANTATRAPlayDiagram(IPFFImportController importController, ImportOptions importOptions, FillOptions fillOptions);
        void ReimportLANTATRAPlayDiagrams(IPFFImportController importController, ImportOptions importOptions, FillOptions fillOptions);

        void ConvertTemplate(string destination, string template, FillOptions fillOptions, ExportOptions exportOptions);
        void ConvertToPowerPoint(string filename, string template, bool useNewVisioFill, FillOptions options);
    }
}
