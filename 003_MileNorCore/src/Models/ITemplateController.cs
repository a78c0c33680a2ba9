/*
 * Declares template management: the folder and search filter, creating, opening and saving
 * templates, applying a group number and type, and reporting the active selection. The GetTypes
 * methods list types for the base set, for LANTATRA and for three video sources. The video
 * variants take that source's headings and return a dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MileNor.Core.Models
{
    public interface ITemplateController
    {
        event EventHandler TemplatePathChanged;
        string DefaultTemplateFolder { get; }
        string TemplateFolder { get; set; }
        string TemplateSearchFilter { get; }
        bool IsOneShapeSelected { get; }
        string ActiveGroupNo { get; }
        string ActiveType { get; }
        string ActiveTypePlayInfo { get; }


        void AddContainer();
        /// <summary>
        /// Apply takes the group number, type and lantatra as strings, matching the string-typed
        /// Active properties above.
        /// </summary>
        void Apply(string groupNo, string type, string lantatra);
        void Clear();
        void OpenTemplate(FileInfo fileInfo);
        void NewTemplate();
        void SaveTemplate();
        void SaveTemplateAs();
        void SelectionChanged(object hostObj);
        IEnumerable<string> GetTypes();
        IEnumerable<string> GetTypesLANTATRA();
        Dictionary<string, string> GetTypesCatapult(IEnumerable<string> catapultHeadings);
        Dictionary<string, string> GetTypesHudl(IEnumerable<string> hudlHeadings);
        Dictionary<string, string> GetTypesQwikCut(IEnumerable<string> qwikCutHeadings);

    }
}
