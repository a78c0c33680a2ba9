using System.IO;
using MileNor.Core.Helpers;
using MileNor.Core.PlayMakerPro;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Base of the older line's PlayMaker Pro import (VisioPMPImportController, PowerPointPMPImportController):
    /// reads a PlayMaker Pro playbook and has the host write its plays as drawing files, convert it into a
    /// presentation or put its plays into a template. Written from its subclasses and callers; no file held it.
    /// </summary>
    public abstract class PMPImportController : IPMPImportController
    {
        protected readonly string hostType;
        protected readonly ILicenseManager licenseManager;

        protected PMPImportController(string hostType, ILicenseManager licenseManager)
        {
            this.hostType = hostType;
            this.licenseManager = licenseManager;
        }

        /// <summary>The host's drawing file extension, without the dot.</summary>
        protected abstract string Extension { get; }
        protected abstract WindowWrapper GetWindowWrapper();
        protected abstract void ExportPlayToLibrary(Play play, string path, bool oval);
        protected abstract void TransferToTemplate(string templateName, string exportPath, FillOptions fillOptions, bool flip);
        protected abstract void Convert(PlayBook playbook, bool oval);

        /// <summary>
        /// Writes every play of the playbook file as a drawing under settings.ExportFolder, in a folder per page when asked.
        /// </summary>
        public void Import(string filename, PMPImportSettings settings)
        {
            CheckLicense();
            var playbook = FileManager.Import(filename, true);
            var pageNo = 0;
            foreach (var page in playbook.Pages)
            {
                pageNo++;
                var pageName = page.TryGetTitle(out var title) ? title : $"Page {pageNo}";
                var folder = settings.CreateSubFolderForPage ? Path.Combine(settings.ExportFolder, pageName) : settings.ExportFolder;
                Directory.CreateDirectory(folder);
                var playNo = 0;
                foreach (var play in page.Plays)
                {
                    playNo++;
                    ExportPlayToLibrary(play, Path.Combine(folder, $"{pageName} - Play {playNo}.{Extension}"), settings.DrawOvalOs);
                }
            }
        }

        /// <summary>
        /// Imports each playbook file of the folder.
        /// </summary>
        public void ImportFolder(string folder, PMPImportSettings settings)
        {
            foreach (var filename in Directory.GetFiles(folder, "*.fbd"))
            {
                Import(filename, settings);
            }
        }

        /// <summary>
        /// Turns the playbook file into a new presentation, a slide per page.
        /// </summary>
        public void Convert(string filename, bool oval)
        {
            CheckLicense();
            Convert(FileManager.Import(filename, true), oval);
        }

        /// <summary>
        /// Fills the template's slots with the plays written under exportPath.
        /// </summary>
        public void Export(string templateName, string exportPath, FillOptions fillOptions, bool flip)
        {
            CheckLicense();
            TransferToTemplate(templateName, exportPath, fillOptions, flip);
        }

        private void CheckLicense()
        {
            if (!licenseManager.AllowPlayMakerProExtension)
                throw new System.Exception("Not Licensed to Import PlayMaker Pro!");
        }
    }
}
