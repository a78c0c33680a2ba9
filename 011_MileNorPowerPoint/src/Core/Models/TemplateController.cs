using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Core.Models
{
    /// <summary>
    /// Base of the hosts' template controllers (VisioTemplateController, PowerPointTemplateController):
    /// holds the template folder and the tag types; the host classes tag shapes and open/save templates.
    /// Written from its subclasses and callers; no file of the project held it.
    /// </summary>
    public abstract class TemplateController : ITemplateController
    {
        protected readonly ILicenseManager licenseManager;
        private string templateFolder;

        protected TemplateController(ILicenseManager licenseManager)
        {
            this.licenseManager = licenseManager;
        }

        public event EventHandler TemplatePathChanged;

        public abstract string DefaultTemplateFolder { get; }

        /// <summary>
        /// An empty setting falls back to DefaultTemplateFolder.
        /// </summary>
        public string TemplateFolder
        {
            get { return string.IsNullOrEmpty(templateFolder) ? DefaultTemplateFolder : templateFolder; }
            set
            {
                templateFolder = value;
                ChangeTemplatePath();
            }
        }

        public abstract string TemplateSearchFilter { get; }
        public abstract bool IsOneShapeSelected { get; }
        public abstract string ActiveGroupNo { get; }
        public abstract string ActiveType { get; }
        public abstract string ActiveTypePlayInfo { get; }

        public abstract void AddContainer();
        public abstract void Apply(string groupNo, string type, string extendedType);
        public abstract void Clear();
        public abstract void OpenTemplate(FileInfo fileInfo);
        public abstract void NewTemplate();
        public abstract void SaveTemplate();
        public abstract void SaveTemplateAs();
        public abstract void SelectionChanged(object hostObj);

        /// <summary>
        /// Tells the listeners that the templates in the folder (or the folder) changed.
        /// </summary>
        protected void ChangeTemplatePath()
        {
            TemplatePathChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The slot types of the ribbon's Type box, then the sources whose headings extend a type.
        /// </summary>
        public virtual IEnumerable<string> GetTypes()
        {
            return new[] { "Count", "Title", "Drawing", "TitleBox", "PlayInfo", "Catapult", "Hudl", "QwikCut", "DataFile" };
        }

        /// <summary>
        /// The play info fields of a LANTATRA play, each a PlayInfo extended type.
        /// </summary>
        public virtual IEnumerable<string> GetTypesLANTATRA()
        {
            return typeof(IPlayInfo).GetProperties().Select(p => p.Name);
        }

        public Dictionary<string, string> GetTypesCatapult(IEnumerable<string> catapultHeadings) { return GetTypes("Catapult", catapultHeadings); }
        public Dictionary<string, string> GetTypesHudl(IEnumerable<string> hudlHeadings) { return GetTypes("Hudl", hudlHeadings); }
        public Dictionary<string, string> GetTypesQwikCut(IEnumerable<string> qwikCutHeadings) { return GetTypes("QwikCut", qwikCutHeadings); }

        /// <summary>
        /// Maps each heading to the tag type that Apply writes for it (source prefix + heading).
        /// </summary>
        private static Dictionary<string, string> GetTypes(string source, IEnumerable<string> headings)
        {
            return (headings ?? Enumerable.Empty<string>()).Where(h => !string.IsNullOrEmpty(h)).Distinct().ToDictionary(h => h, h => source + h);
        }
    }
}
